/*
 * One heatmap entry: a region code paired with a string value and that value's name.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class HeatmapItemResult
{
    public string RegionCode { get; set; }
    public string Value { get; set; }
    public string ValueName { get; set; }
}
