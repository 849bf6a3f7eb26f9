/*
 * Holds one row of a simplified paper table: raw nullable counts plus Formatted strings computed
 * on each read. Circulation and PreviousCirculation have no formatted form here.
 */
namespace Belneno.Web.Models.ViewModels
{
    public class SimplifiedPaperTableRow
    {
        public int Year { get; set; }
        public string? Day { get; set; }
        public int MediaId { get; set; }
        public string? PeriodName { get; set; }
        public int? Issues { get; set; }
        public string? Note { get; set; }
        public float? DegreeOfPayment { get; set; }
        /// <summary>
        /// As in the dailies row, 0.42 renders as "42%" and a null degree as an empty string. The
        /// null counts below also format as empty strings.
        /// </summary>
        public string? FormattedDegreeOfPayment => DegreeOfPayment is null ? string.Empty : string.Format("{0:n0}", DegreeOfPayment * 100) + "%";
        public int? SingleCopies { get; set; }
        public string FormattedSingleCopies => string.Format("{0:n0}", SingleCopies);
        public int? PostalCopies { get; set; }
        public string FormattedPostalCopies => string.Format("{0:n0}", PostalCopies);
        public string? VariantName { get; set; }
        public int? Circulation { get; set; }
        public int? PreviousCirculation { get; set; }
        public string? RegionName { get; set; }
        public int Serial { get; set; }
    }
}
