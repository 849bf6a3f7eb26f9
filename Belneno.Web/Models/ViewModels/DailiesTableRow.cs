/*
 * Holds one row of a table of yearly counts. The caller sets the raw nullable values, and each
 * Formatted property recomputes its display text on every read, so the text follows whatever is
 * currently set.
 */
namespace Belneno.Web.Models.ViewModels
{
    public class DailiesTableRow
    {
        public int Year { get; set; }
        public string? Period { get; set; }
        /// <summary>
        /// Joins the period and the lower-cased variant with a space. Period "Q1" with VariantName
        /// "Weekend" gives "Q1 weekend", while a null VariantName leaves "Q1 " with a trailing
        /// space.
        /// </summary>
        public string? FormattedPeriod => Period + " " + VariantName?.ToLower();
        public string? Day { get; set; }
        public int? Issues { get; set; }
        public int? Circulation { get; set; }
        /// <summary>
        /// A null count formats as an empty string, because string.Format writes null arguments as
        /// empty. The n0 format groups digits by the current culture and shows no decimals, so
        /// 12345 becomes "12,345" in an English culture. The same holds for each Formatted count
        /// below.
        /// </summary>
        public string FormattedCirculation => string.Format("{0:n0}", Circulation);
        public string? Note { get; set; }
        public float? DegreeOfPayment { get; set; }
        /// <summary>
        /// DegreeOfPayment is treated as a fraction: 0.42 is scaled to 42, rounded to no decimals
        /// and shown as "42%". A null value gives an empty string rather than a bare percent sign.
        /// </summary>
        public string? FormattedDegreeOfPayment => DegreeOfPayment is null ? string.Empty : string.Format("{0:n0}", DegreeOfPayment * 100) + "%";
        public int? FullyPaid { get; set; }
        public string FormattedFullyPaid => string.Format("{0:n0}", FullyPaid);
        public int? Discount { get; set; }
        public string FormattedDiscount => string.Format("{0:n0}", Discount);
        public int? Discount1To25 { get; set; }
        public string FormattedDiscount1To25 => string.Format("{0:n0}", Discount1To25);
        public int? Discount25To50 { get; set; }
        public string FormattedDiscount25To50 => string.Format("{0:n0}", Discount25To50);
        public int? Discount50To99 { get; set; }
        public string FormattedDiscount50To99 => string.Format("{0:n0}", Discount50To99);
        public int? Block { get; set; }
        public string FormattedBlock => string.Format("{0:n0}", Block);
        public int? SingleCopies { get; set; }
        public string FormattedSingleCopies => string.Format("{0:n0}", SingleCopies);
        public int? SingleCopies1To50 { get; set; }
        public string FormattedSingleCopies1To50 => string.Format("{0:n0}", SingleCopies1To50);
        public int? SingleCopies50To99 { get; set; }
        public string FormattedSingleCopies50To99 => string.Format("{0:n0}", SingleCopies50To99);
        public int? FreeCopies { get; set; }
        public string FormattedFreeCopies => string.Format("{0:n0}", FreeCopies);
        public int? MemberCopies { get; set; }
        public string FormattedMemberCopies => string.Format("{0:n0}", MemberCopies);
        public int? FreeCopiesDocumented { get; set; }
        public string FormattedFreeCopiesDocumented => string.Format("{0:n0}", FreeCopiesDocumented);
        public int? FreeCopiesOther { get; set; }
        public string FormattedFreeCopiesOther => string.Format("{0:n0}", FreeCopiesOther);
        public int? FreeCopiesTemporary { get; set; }
        public string FormattedFreeCopiesTemporary => string.Format("{0:n0}", FreeCopiesTemporary);
        /// <summary>
        /// Within this class it is read only by FormattedPeriod.
        /// </summary>
        public string? VariantName { get; set; }
    }
}
