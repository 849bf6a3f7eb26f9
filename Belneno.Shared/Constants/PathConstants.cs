/*
 * String constants give the literal text of path segments, and PathIndex gives integer positions
 * within a path. Most media kinds come in pairs: a plain segment and the same text with a -grid
 * suffix. The podcast index entries are nested under a common poddindex prefix.
 */
namespace Belneno.Shared.Constants
{
    public static class PathConstants
    {
        /// <summary>
        /// The positions run consecutively from 0 to 4. The names of the first two match the
        /// BasePlatform and BaseFriendly segment constants below.
        /// </summary>
        public static class PathIndex
        {
            public const int BasePlatform = 0;
            public const int BaseFriendly = 1;
            public const int MediaPlatform = 2;
            public const int MediaFriendly = 3;
            public const int Area = 4;
        }

        public const string BasePlatform = "basep";
        public const string BaseFriendly = "basefr";
        /// <summary>
        /// FilteredBase and BrandAlt both have the value "b", so a segment equal to "b" cannot by
        /// itself show which of the two was meant.
        /// </summary>
        public const string FilteredBase = "b"; // b
        public const string Search = "s"; //s

        public const string Owner = "owner";
        public const string Package = "package";
        public const string PackageNetwork = "package-network";
        public const string MediaHouse = "media-house";
        public const string Brand = "brand";
        /// <summary>
        /// Free is "rs" while FreeMagazine is "free", so a member's name does not predict its
        /// segment text.
        /// </summary>
        public const string Free = "rs";
        public const string BrandAlt = "b";
        public const string BrandGrid = "brand-grid";
        public const string TotalDigital = "total-digital";
        public const string TotalDigitalGrid = "total-digital-grid";
        public const string Daily = "daily";
        public const string DailyGrid = "daily-grid";
        public const string Magazine = "magazine";
        public const string MagazineGrid = "magazine-grid";
        public const string FreeMagazine = "free";
        public const string FreeMagazineGrid = "free-grid";
        public const string Desktop = "desktop";
        public const string DesktopGrid = "desktop-grid";
        public const string Mobile = "mobile";
        public const string MobileGrid = "mobile-grid";
        public const string MobileApp = "mobile-app";
        public const string MobileAppGrid = "mobile-app-grid";

        public const string Basics = "basics";
        public const string Reach = "reach";
        public const string Advertising = "advertising";
        public const string Attachments = "attachments";
        public const string TechnicalFacts = "technical-facts";
        public const string Circulation = "circulation";
        public const string HouseholdCoverage = "household-coverage";
        public const string Infographics = "infographics";
        public const string SocialMedia = "socialmedia";
        public const string Newsletter = "newsletter";

        public const string PoddIndex = "poddindex";
        /// <summary>
        /// These values contain a slash, so each one spans two segments rather than one.
        /// </summary>
        public const string PoddIndexAll = "poddindex/podcasts"; // alla poddar
        public const string PoddIndexSearch = "poddindex/search"; // sök
        public const string PoddIndexSr = "poddindex/sr";
        public const string PoddIndexNetwork = "poddindex/network"; // poddar inom valt nätverk/bolag
        public const string PoddIndexSupplier = "poddindex/supplier"; // alla poddar valt efter valt förlag
        public const string PoddIndexAbout = "poddindex/about";
        public const string PoddIndexNews = "poddindex/news";
        public const string PoddIndexFaqs = "poddindex/faq";
        public const string PoddIndexMeasure = "poddindex/measure";
        public const string Podcast = "podcast";
        public const string Network = "network";
        public const string PodSupplier = "supplier";
        public const string Influencer = "influencer";

        public const string Tv = "tv";
        public const string Radio = "radio";
    }
}
