/*
 * Chart configuration whose constructor presets the type string to "pie".
 */
namespace Belneno.Web.Models.Charts
{
    public class PieChartConfig<T> : ChartConfig<T>
    {
        public PieChartConfig()
        {
            Type = "pie";
        }
    }
}
