/*
 * Chart configuration whose constructor presets the type string to "line".
 */
namespace Belneno.Web.Models.Charts
{
    public class LineChartConfig<T> : ChartConfig<T>
    {
        public LineChartConfig()
        {
            Type = "line";
        }
    }
}
