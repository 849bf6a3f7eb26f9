/*
 * Extends the media base with site traffic items, each giving page views, unique browsers and
 * visits for a year and unit, with optional percentage changes and per-visit ratios.
 */
namespace Belneno.Shared.Models.Results
{
    public class TrafficResult : MediaBase
    {
        public SiteTrafficItem[] SiteTrafficItems { get; set; }
    }

    public class SiteTrafficItem
    {
        public int Year { get; set; }
        public string UnitName { get; set; }
        public int Serial { get; set; }
        public int PageViews { get; set; }
        public decimal? PageViewsDeltaPercentage { get; set; }
        public int UniqueBrowsers { get; set; }
        public decimal? UniqueBrowsersDeltaPercentage { get; set; }
        public int Visits { get; set; }
        public decimal? VisitsDeltaPercentage { get; set; }
        public decimal? VisitsPerUnique { get; set; }
        public decimal? PageViewsPerVisit { get; set; }
        /// <summary>
        /// IsTSAssured is an int rather than a bool, and nothing here gives its values a meaning.
        /// </summary>
        public int IsTSAssured { get; set; }
    }
}
