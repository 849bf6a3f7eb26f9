/*
 * Chart configuration whose constructor presets the type string to "doughnut".
 */
namespace Belneno.Web.Models.Charts
{
    public class DoughnutChartConfig<T> : ChartConfig<T>
    {
        public DoughnutChartConfig()
        {
            Type = "doughnut";
        }
    }
}
