/*
 * One row of a free-paper circulation table, with nullable counts and display strings for the
 * period and the circulation.
 */
namespace Belneno.Web.Models.ViewModels
{
    public class FreePapersTableRow
    {
        public int Year { get; set; }
        public string Period { get; set; }
        /// <summary>
        /// Adds the lowercased variant, so "Q1" and "Weekend" give "Q1 weekend"; a null VariantName
        /// leaves a trailing space.
        /// </summary>
        public string FormattedPeriod => this.Period + " " + this.VariantName?.ToLower();
        public string Day { get; set; }
        public int? Issues { get; set; }
        public int? Circulation { get; set; }
        /// <summary>
        /// A null Circulation gives an empty string.
        /// </summary>
        public string FormattedCirculation => $"{Circulation:n0}";
        public string Note { get; set; }
        public int? AddressedCopies { get; set; }
        public int? UnaddressedCopies { get; set; }
        public int? BulkCopies { get; set; }
        public int? SingleCopies { get; set; }
        public string OddPeriodNote { get; set; }
        public string RegionName { get; set; }
        public string VariantName { get; set; }
    }
}
