/*
 * Review states for statistics; New is 0 and therefore the default.
 */
namespace Belneno.Shared.Models.Pod;

public enum StatisticsStatus
{
    New,
    Updated,
    Approved,
    Rejected
}
