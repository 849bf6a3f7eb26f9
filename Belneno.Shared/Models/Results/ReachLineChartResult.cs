/*
 * Reach line chart data at three resolutions (month, tertial and year), each an array of the same
 * point type.
 */
using System;

namespace Belneno.Shared.Models.Results;

public class ReachLineChartResult
{
    public LineChartResultDatapoint[] ReachMonthDataPoints { get; set; }
    public LineChartResultDatapoint[] ReachTertialDataPoints { get; set; }
    public LineChartResultDatapoint[] ReachYearDataPoints { get; set; }
}

/// <summary>
/// Chart point: a date, its survey period bounds, a source, a long value, flags for completeness,
/// selection and marker display, and a day type name.
/// </summary>
public class LineChartResultDatapoint
{
    public DateTime Date { get; set; }
    public DateTime SurveyPeriodFrom { get; set; }
    public DateTime SurveyPeriodTo { get; set; }
    public string Source { get; set; }
    public long Value { get; set; }
    public bool IsComplete { get; set; }
    public bool IsSelected { get; set; }
    public bool ShowMarker { get; set; }
    public string DayTypeName { get; set; }
}
