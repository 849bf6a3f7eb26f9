/*
 * Collects the expense chart points, and the list starts empty, so a response with no advertisers
 * holds an empty list rather than null.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class ExpenseChartDataResponse
    {
        public ExpenseChartDataResponse()
        {
            this.ExpenseChartDataPoints = new List<ExpenseChartDataPoint>();
        }

        public List<ExpenseChartDataPoint> ExpenseChartDataPoints { get; set; }
    }
}
