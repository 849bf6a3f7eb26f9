/*
 * Carries one week's listening figures for a single station, identified by StationId together with
 * Year and Week. Every measurement is nullable, so any figure can be left unset.
 */
using System;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class CreateStationReachRequest
    {
        public Guid StationId { get; set; }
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
