using Belneno.Shared.LegacyModels.Models.Charts;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// Gender and age answers of a survey question, one point per option.
/// </summary>
public class DoughnutChartResult
{
    public DoughnutChartResultDatapoint[] DataPoints { get; set; }
}

public class DoughnutChartResultDatapoint : QuestionChartDataPoint
{
    /// <summary>
    /// Reach as a percentage of the total.
    /// </summary>
    public double ReachPct { get; set; }
}
