/*
 * Holds one column chart bar: a yearly long value for a media, split by type.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class CirculationColumnChartDataPoint
    {
        public string MediaName { get; set; }
        public int Year { get; set; }
        public string Type { get; set; }
        public long Value { get; set; }
    }
}
