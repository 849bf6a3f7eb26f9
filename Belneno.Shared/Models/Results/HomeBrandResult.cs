/*
 * Nested data for a brand listing. A result carries a source label and brand items. Each item
 * carries a ranking, image fields, reach figures and per-platform entries.
 */
namespace Belneno.Shared.Models.Results;

public class HomeBrandResult
{
    public string Source { get; set; }
    public HomeBrandItemResult[] Items { get; set; }
}

public class HomeBrandItemResult
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int Ranking { get; set; }
    public bool IsGoldStandard { get; set; }
    public string ImageSrc { get; set; }
    public string ImageAlt { get; set; }
    public int WeekReach { get; set; }
    public int DayReach { get; set; }
    public string MediaUrl { get; set; }
    public HomeBrandResultPlatform[] Platforms { get; set; }
}

public class HomeBrandResultPlatform
{
    public string Name { get; set; }
    public string MediaUrl { get; set; }
    /// <summary>
    /// These reach figures are nullable here, unlike the item-level reach ints, so a platform entry
    /// may carry no reach figure.
    /// </summary>
    public int? DayReach { get; set; }
    public int? WeekReach { get; set; }
}
