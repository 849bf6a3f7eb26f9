/*
 * Describes one tab-separated row of station figures for FileHelpers to read or write. The ten
 * properties without FieldHidden become columns, and each of them is always wrapped in double
 * quotes. The delta and other hidden values travel with the row in memory only.
 */
using FileHelpers;
using System;

namespace Belneno.Shared.Models.Radio.Results
{
    /// <summary>
    /// FileHelpers takes columns in declaration order, so moving, adding or removing a quoted
    /// property changes the column layout of every file.
    /// </summary>
    [DelimitedRecord("\t")]
    public class StationTargetRowResult
    {
        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public int Year { get; set; }
        
        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public int Week { get; set; }

        /// <summary>
        /// Hidden members such as DisplayDate, Commercial, StationId, StationType and all the Delta
        /// values never appear as columns.
        /// </summary>
        [FieldHidden]
        public DateTime DisplayDate { get; set; }

        [FieldHidden]
        public bool Commercial { get; set; }

        [FieldHidden]
        public Guid? StationId { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public string StationName { get; set; }

        [FieldHidden]
        public StationType StationType { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public long? ReachDay { get; set; }

        [FieldHidden]
        public decimal? ReachDayDelta { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? ReachDayPct { get; set; }

        [FieldHidden]
        public decimal? ReachDayPctDelta { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? ReachWeekPct { get; set; }

        [FieldHidden]
        public decimal? ReachWeekDayPctDelta { get; set; }

        /// <summary>
        /// The minute figures are decimal here, while the reach requests hold them as short.
        /// </summary>
        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? MinutesByListeners { get; set; }

        [FieldHidden]
        public decimal? MinutesByListenersDelta { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? MinutesByAll { get; set; }

        [FieldHidden]
        public decimal? MinutesByAllDelta { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? ShareTotal { get; set; }

        [FieldHidden]
        public decimal? ShareTotalDelta { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public decimal? ShareCommercial { get; set; }

        [FieldHidden]
        public decimal? ShareCommercialDelta { get; set; }
    }
}
