/*
 * Reach rows for one media, on top of the MediaBase members.
 */
namespace Belneno.Shared.Models.Results;

public class ReachResult : MediaBase
{
    public ReachItem[] ReachItems { get; set; }
}

/// <summary>
/// Period and PeriodTo are strings. Reach and ReachPct are decimals, and PageViews is nullable, so
/// a row may lack it.
/// </summary>
public class ReachItem
{
    public string SelectionCode { get; set; }
    public string Period { get; set; }
    public string PeriodTo { get; set; }
    public int SurveyType { get; set; }
    public decimal Reach { get; set; }
    public decimal ReachPct { get; set; }
    public decimal? PageViews { get; set; }
    public string SurveyName { get; set; }
    public string DayTypeName { get; set; }
}
