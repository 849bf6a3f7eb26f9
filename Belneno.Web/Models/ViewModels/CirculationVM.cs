/*
 * Holds circulation rows, subscription items and two charts, plus values derived from them for the
 * chart header and data checks.
 */
namespace Belneno.Web.Models.ViewModels;

public class CirculationVM {
    public List<Circulation> Circulations { get; set; }
    public List<SubscriptionItem?> SubscriptionItems { get; set; }
    public ChartDataVM TsBarChart { get; set; }
    public ChartDataVM SubscriptionPieChart { get; set; }
    /// <summary>
    /// Falls back to the fixed label when Circulations is null or empty.
    /// </summary>
    public string CirculationChartHeaderName => Circulations?.FirstOrDefault()?.Period.PeriodName ?? "Löp. Helår";
    /// <summary>
    /// False when the chart is null; true once any dataset holds a point.
    /// </summary>
    public bool AnyTsBarChartDatapoints => TsBarChart?.Datasets.Any(d => d.Data.Any()) ?? false;
    public bool AnySubscriptionPieChartDatapoints => SubscriptionPieChart?.Datasets.Any(d => d.Data.Any()) ?? false;
}
