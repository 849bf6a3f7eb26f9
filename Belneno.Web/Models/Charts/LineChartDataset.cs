/*
 * Dataset whose constructor turns Fill off and sets IsSingleColor to true.
 */
namespace Belneno.Web.Models.Charts
{
    public class LineChartDataset<T> : ChartDataset<T>
    {
        public LineChartDataset()
        {
            Fill = false;
            IsSingleColor = true;
        }
    }
}
