/*
 * Pairs an advertiser with one long value for an expense chart.
 */
namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class ExpenseChartDataPoint
    {
        public string Advertiser { get; set; }
        public long Value { get; set; }
    }
}
