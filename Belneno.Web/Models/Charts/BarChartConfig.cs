/*
 * Chart configuration whose constructor presets the type string to "bar".
 */
namespace Belneno.Web.Models.Charts
{
    public class BarChartConfig<T> : ChartConfig<T>
    {
        public BarChartConfig()
        {
            Type = "bar";
        }
    }
}
