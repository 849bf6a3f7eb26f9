/*
 * Chart configuration whose constructor presets the type string to "horizontalBar".
 */
namespace Belneno.Web.Models.Charts
{
    public class HorizontalBarChartConfig<T> : ChartConfig<T>
    {
        public HorizontalBarChartConfig()
        {
            Type = "horizontalBar";
        }
    }
}
