/*
 * Dataset type that inherits every member of ChartDataset and adds none.
 */
namespace Belneno.Web.Models.Charts
{
    public class PieChartDataset<T> : ChartDataset<T>
    {
    }
}
