/*
 * Describes one tab-separated FileHelpers row with five always-quoted columns in declaration
 * order: year, week, supplier name, reach and streams.
 */
using FileHelpers;

namespace Belneno.Shared.Models.Results
{
    [DelimitedRecord("\t")]
    public class SupplierRowResult
    {
        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public int Year { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public int Week { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public string SupplierName { get; set; }

        /// <summary>
        /// Reach and Streams are non-nullable longs, so an unset value reads as zero rather than
        /// empty.
        /// </summary>
        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public long Reach { get; set; }

        [FieldQuoted('"', QuoteMode.AlwaysQuoted)]
        public long Streams { get; set; }
    }
}
