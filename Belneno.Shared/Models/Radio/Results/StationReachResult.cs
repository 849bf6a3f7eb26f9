/*
 * A shorter reach record that has the station name but no station Id, and carries only the daily
 * and weekly reach counts and percentages.
 */
using System;

namespace Belneno.Shared.Models.Radio.Results
{
    public class StationReachResult 
    {
        public Guid Id { get; set; }
        public string StationName { get; set; }
        public short Year { get; set; }
        public short Week { get; set; }
        public long? ReachDay { get; set; }
        public decimal? ReachDayPct { get; set; }
        public long? ReachWeek { get; set; }
        public decimal? ReachWeekPct { get; set; }
    }
}
