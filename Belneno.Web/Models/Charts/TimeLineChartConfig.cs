/*
 * Chart configuration whose constructor presets the type string to "time-line".
 */
namespace Belneno.Web.Models.Charts
{
    public class TimeLineChartConfig<T> : ChartConfig<T>
    {
        public TimeLineChartConfig()
        {
            Type = "time-line";
        }
    }
}
