/*
 * Reuses the question point type for gender chart data, in a list that the constructor creates
 * empty.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class GenderChartDataResponse
    {
        public GenderChartDataResponse()
        {
            this.DataPoints = new List<QuestionChartDataPoint>();
        }

        public List<QuestionChartDataPoint> DataPoints { get; set; }
    }
}
