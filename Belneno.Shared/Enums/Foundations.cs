/*
 * Three severity levels with implicit values 0 to 2; Success is the default.
 */
namespace Belneno.Shared.Enums;

public enum Foundations
{
    Success,
    Warning,
    Danger
}
