/*
 * Sort order choice; None is 0 and is the default when nothing is set.
 */
namespace Belneno.Shared.Enums;

public enum SortDirections
{
    None,
    Asc,
    Desc
}
