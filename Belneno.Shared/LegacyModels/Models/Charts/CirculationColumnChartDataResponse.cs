/*
 * Carries the column chart points in a list that the constructor creates empty, so adding needs no
 * prior allocation.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class CirculationColumnChartDataResponse
    {
        public CirculationColumnChartDataResponse()
        {
            this.DataPoints = new List<CirculationColumnChartDataPoint>();
        }
        public List<CirculationColumnChartDataPoint> DataPoints { get; set; }
    }
}
