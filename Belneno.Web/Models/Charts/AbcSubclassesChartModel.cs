/*
 * Chart model over long values with its own subclass dataset list.
 */
namespace Belneno.Web.Models.Charts;

public class AbcSubclassesChartModel : ChartModel<long>
{
    /// <summary>
    /// Hides the base Datasets, so code typed as ChartModel&lt;long&gt; sees the base list instead.
    /// </summary>
    public new List<AbcSubclassesChartDataset<long>> Datasets { get; set; } = new();
}
