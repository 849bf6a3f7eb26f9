/*
 * Export grouping levels; None is 0 and therefore the default value.
 */
namespace Belneno.Shared.Enums;

public enum ExportAggregates
{
    None,
    Podcast,
    Network,
    Supplier
}
