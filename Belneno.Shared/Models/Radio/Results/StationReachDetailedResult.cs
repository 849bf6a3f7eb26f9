/*
 * Returns one stored reach record with its own Id, the station's Id and name, the year and week,
 * and the same nullable listening figures that the create request accepts.
 */
using System;

namespace Belneno.Shared.Models.Radio.Results
{
    public class StationReachDetailedResult 
    {
        public Guid Id { get; set; }
        public Guid StationId { get; set; }
        public string StationName { get; set; }
        public short Year { get; set; }
        public short Week { get; set; }
        public long? ReachDay { get; set; }
        public decimal? ReachDayPct { get; set; }
        public long? ReachWeek { get; set; }
        public decimal? ReachWeekPct { get; set; }
        public short? MinutesByAll { get; set; }
        public short? MinutesByListeners { get; set; }
        public decimal? ShareTotal { get; set; } 
        public decimal? ShareCommercial { get; set; }
    }
}
