/*
 * App-wide constants: a flag for export button visibility, a date format, and sidebar filter code
 * lists.
 */
namespace Belneno.Web.Utilities;

public static class AppConfig
{
    public const bool IsExportButtonsHidden = true;
    /// <summary>
    /// Four-digit year, then zero-padded month and day, joined by hyphens.
    /// </summary>
    public const string DATE_FORMAT = "yyyy-MM-dd";

    public static class Sidebar
    {
        public static readonly string[] Print =
        {
            "p06",
            "p07"
        };

        /// <summary>
        /// The gender-age and region lists hold identical codes but are separate arrays, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public static readonly string[] GenderAgeSectionDisabledFilters =
        {
            "p09",
            "p10",
            "p11",
            "p15",
            "p12"
        };

        public static readonly string[] RegionSectionDisabledFilters =
        {
            "p09",
            "p10",
            "p11",
            "p15",
            "p12"
        };

        /// <summary>
        /// The index list leaves out p07 and p10 and contains every code of the category list.
        /// </summary>
        public static readonly string[] IndexSectionDisabledFilters =
        {
            "p01",
            "p02",
            "p03",
            "p04",
            "p05",
            "p06",
            "p08",
            "p09",
            "p11",
            "p15",
            "p12"
        };

        public static readonly string[] CategorySectionDisabledFilters =
        {
            "p06",
            "p08",
            "p09",
            "p11",
            "p15",
            "p12"
        };
    }
}
