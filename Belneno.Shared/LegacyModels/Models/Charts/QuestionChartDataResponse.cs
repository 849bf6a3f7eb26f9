/*
 * Holds the question chart points in a list created empty by the constructor, and the gender
 * response shares this point type.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class QuestionChartDataResponse
    {
        public QuestionChartDataResponse()
        {
            this.DataPoints = new List<QuestionChartDataPoint>();
        }

        public List<QuestionChartDataPoint> DataPoints { get; set; }
    }
}
