/*
 * Holds one point of an area chart: a yearly value for a media, tagged with an order and a type.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class CirculationAreaChartDataPoint
    {
        public string MediaName { get; set; }
        public int Year { get; set; }
        public string Order { get; set; }
        public string Type { get; set; }
        public long Value { get; set; }
    }
}
