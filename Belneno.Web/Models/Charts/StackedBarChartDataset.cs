/*
 * Dataset whose constructor sets IsSingleColor to true and keeps the other inherited defaults.
 */
namespace Belneno.Web.Models.Charts
{
    public class StackedBarChartDataset<T> : ChartDataset<T>
    {
        public StackedBarChartDataset()
        {
            IsSingleColor = true;
        }
    }
}
