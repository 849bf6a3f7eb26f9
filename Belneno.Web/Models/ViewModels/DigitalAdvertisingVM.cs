/*
 * Extends the print advertising models with groups, tables and rows for digital ad prices. Nested
 * Any flags let a view test each level before iterating it.
 */
namespace Belneno.Web.Models.ViewModels
{
    public class DigitalAdvertisingVM : PrintAdvertisingVM
    {
        public DigitalAdvertisingPriceVM? PriceVM { get; set; }
    }

    public class DigitalAdvertisingPriceVM
    {
        public IList<DigitalAdPriceGroup>? AdPriceGroups { get; set; }
        public bool AnyAdPriceGroups => AdPriceGroups?.Any() ?? false;

        /// <summary>
        /// The null-forgiving access relies on &amp;&amp; short-circuiting, so AdPriceGroups is
        /// dereferenced only after AnyAdPriceGroups has shown it is non-null. A group with a null
        /// table list counts as having no tables.
        /// </summary>
        public bool AnyAdPriceTables => AnyAdPriceGroups && AdPriceGroups!.Any(x => x.AdPriceTables?.Any() ?? false);

        /// <summary>
        /// Groups whose AdPriceTables is null are skipped.
        /// </summary>
        public bool AnyAdPriceTableRows
            => AnyAdPriceTables && AdPriceGroups!.SelectMany(x => x.AdPriceTables ?? Enumerable.Empty<DigitalAdPriceTable>()).Any(x => x.AnyRows);
    }

    public class DigitalAdPriceGroup : PrintAdPriceGroup
    {
        public IList<DigitalAdPriceTable>? AdPriceTables { get; set; }
    }

    public class DigitalAdPriceTable : PrintAdPriceTable
    {
        public IList<DigitalAdPriceTableRow>? AdPriceTableRows { get; set; }
        public bool AnyRows => AdPriceTableRows?.Any() ?? false;
    }

    public class DigitalAdPriceTableRow : PrintAdPriceTableRow
    {
        public string? AmountUnitName { get; set; }
        public decimal? AltPrice { get; set; }

        public string FormattedPrice => $"{Price:n0} {AmountUnitName}";
        /// <summary>
        /// Unlike FormattedPrice, which always appends the unit, a missing AltPrice yields an empty
        /// string. AltPrice 2500 with AmountUnitName "u" renders as "2,500 u" under an English
        /// culture.
        /// </summary>
        public string FormattedAltPrice => AltPrice.HasValue ? $"{AltPrice:n0} {AmountUnitName}" : string.Empty;
    }
}
