/*
 * Wraps the area chart points in a list that the constructor starts empty, so callers can add to
 * it without a null check.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class CirculationAreaChartDataResponse
    {
        public CirculationAreaChartDataResponse()
        {
            this.DataPoints = new List<CirculationAreaChartDataPoint>();
        }
        public List<CirculationAreaChartDataPoint> DataPoints { get; set; }
    }
}
