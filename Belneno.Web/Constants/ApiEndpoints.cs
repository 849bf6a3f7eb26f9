/*
 * Central list of endpoint strings for the app's API calls, nested by feature area. Every member
 * whose name ends in Legacy holds a complete absolute URL, and all other members are relative
 * paths with no leading slash. Several paths are built from a sibling BaseUrl through constant
 * interpolated strings, so renaming a base moves every path derived from it.
 */
namespace Belneno.Web.Constants;

public static class ApiEndpoints
{
	/// <summary>
	/// Brand pairs a relative base segment with one absolute JSON endpoint.
	/// </summary>
	public static class Brand
	{
		public const string BaseUrl = "brand";

		// Gammal endpoint
		public const string BasicsLegacy = "https://catalog.mediaaudit.example/Basics/BrandJson/11124";
	}

	public static class Charts
	{
		/// <summary>
		/// The chart paths below spell out the charts/ prefix literally rather than building on
		/// BaseUrl, so changing BaseUrl does not move them.
		/// </summary>
		public const string BaseUrl = "charts";

		public static class Bar
		{
			// Gammal endpoint
			public const string AgeLegacy = "https://api.mediaaudit.example/Api/Charts/QuestionBarChartData";
			public const string Age = "charts/questionBar";

			// Gammal endpoint
			public const string TsLegacy = "https://api.mediaaudit.example/Api/Charts/CirculationColumnChartData";
			public const string Ts = "charts/CirculationColumn";
		}

		/// <summary>
		/// Doughnut holds two styles of path: the camel-case genderBar path and the hyphenated
		/// media and filtered gender and age paths.
		/// </summary>
		public static class Doughnut
		{
			// Gammal endpoint
			public const string GenderLegacy = "https://api.mediaaudit.example/Api/Charts/GenderBarChartData";
			public const string Gender = "charts/genderBar";

			public const string MediaGender = "charts/media-gender";
			public const string FilteredGender = "charts/filtered-gender";

			public const string MediaAge = "charts/media-age";
			public const string FilteredAge = "charts/filtered-age";
		}

		public static class HBar
		{
			// Gammal endpoint
			public const string AdvertiserLegacy = "https://api.mediaaudit.example/Api/Charts/ExpenseBarChartData";
			public const string Advertiser = "charts/ExpenseBarChart";
		}

		public static class Line
		{
			// Gammal endpoint
			public const string ReachLegacy = "https://api.mediaaudit.example/Api/Charts/ReachSplineChartData";
			public const string Reach = "charts/ReachSpline";

			/// <summary>
			/// These podcast series paths sit in Line beside the chart paths and share the
			/// podcast/v1 prefix used by PoddIndex.
			/// </summary>
			public const string PodReach = "podcast/v1/listeners/listeners";

			public const string PodStream = "podcast/v1/listeners/streams";

			public const string SupplierReach = "podcast/v1/suppliers/listeners";

			public const string SupplierStream = "podcast/v1/suppliers/streams";

			public const string NetworkReach = "podcast/v1/networks/listeners";

			public const string NetworkStream = "podcast/v1/networks/streams";
		}

		public static class Pie
		{
			// Gammal endpoint
			public const string SubscriptionLegacy = "https://api.mediaaudit.example/Api/Charts/CirculationAreaChartData";
			public const string Subscription = "charts/CirculationArea";
		}
	}

	public static class Common
	{
		public const string BaseBasics = "basics";
		/// <summary>
		/// Resolves to basics/digital; PrintBasics likewise resolves to basics/print.
		/// </summary>
		public const string DigitalBasics = $"{BaseBasics}/digital";
		public const string PrintBasics = $"{BaseBasics}/print";
		public const string Reach = "reachs";
		public const string Traffic = "traffic";
		public const string Grid = "grids";
		public const string Circulation = "circulations";
		public const string Coverage = "coverages";
		/// <summary>
		/// Attachment maps to the sections path, so the constant name and its path differ.
		/// </summary>
		public const string Attachment = "sections";
		public const string Technical = "technicals";

		// Print Advertising Prices
		public const string PrintAdOverview = "prices";

		// Legacy endpoints
		public const string CirculationLegacy = "https://catalog.mediaaudit.example/Audit/CirculationJson/6604";

		public const string DigitalAdPriceLegacy = "https://catalog.mediaaudit.example/Advertising/Digital/Prices";
		public const string PrintAdPriceLegacy = "https://catalog.mediaaudit.example/Advertising/Print/Prices";
		public const string PrintAdDiscountLegacy = "https://catalog.mediaaudit.example/Advertising/Print/Discounts";
		public const string PrintAdAdditionLegacy = "https://catalog.mediaaudit.example/Advertising/Print/Additions";
		public const string PrintAdSupplementLegacy = "https://catalog.mediaaudit.example/Advertising/Print/Supplements";
		public const string PrintAdMediaTextLegacy = "https://catalog.mediaaudit.example/Advertising/Print/MediaTexts";
		public const string ReachLegacy = "https://catalog.mediaaudit.example/Audit/ReachJson/6604";
		public const string CoverageLegacy = "https://catalog.mediaaudit.example/Audit/CoverageJson/6423";
	}

	public static class Dailies
	{
		public const string BaseUrl = "dailies";
		/// <summary>
		/// Interpolated from BaseUrl, giving dailies/basics and dailies/circulation.
		/// </summary>
		public const string Basics = $"{BaseUrl}/basics";
		public const string Circulation = $"{BaseUrl}/circulation";

		public const string EditorialSchedulesLegacy = "https://catalog.mediaaudit.example/Advertising/Print/EditorialSchedules";
		public const string EditorialLegacy = "https://catalog.mediaaudit.example/Advertising/Print/Editorial";
	}

	public static class Home
	{
		/// <summary>
		/// Both home lists share the discovery/reach prefix with Search.TargetList.
		/// </summary>
		public const string TopList = "discovery/reach/toplists";
		public const string BrandList = "discovery/reach/brands";
	}

	public static class Infographics
	{
		public const string BaseUrl = "infographics";
	}

	/// <summary>
	/// Heatmap has only an absolute URL, with no relative counterpart.
	/// </summary>
	public static class Maps
	{
		public static class Heatmap
		{
			public const string HeatmapLegacy = "https://api.mediaaudit.example/Api/Map/MapSingleResult";
		}
	}

	public static class Menu
	{
		public const string BaseUrl = "menus";
		/// <summary>
		/// Each menu path is interpolated from BaseUrl, for example menus/quicksearch.
		/// </summary>
		public const string MediaMeta = $"{BaseUrl}/meta";
		public const string SearchBase = $"{BaseUrl}/quicksearch";
		public const string SearchRegion = $"{BaseUrl}/regions";
		public const string SearchArea = $"{BaseUrl}/areas";
	}

	/// <summary>
	/// PoddIndex paths are written out in full under podcast/v1 rather than built from a shared
	/// base.
	/// </summary>
	public static class PoddIndex
	{
		public const string Search = "podcast/v1/selections";
		public const string TargetList = "podcast/v1/podcasts/rows";
		public const string ToCSV = "podcast/v1/podcasts/csv";
		public const string News = "podcast/v1/news";
		public const string CurrentPeriod = "podcast/v1/listeners/current";
		public const string Network = "podcast/v1/networks";
		public const string Podcast = "podcast/v1/podcasts";
		public const string PodcastDetailed = "podcast/v1/podcasts/details";
		public const string Supplier = "podcast/v1/suppliers";
		public const string SupplierDetailed = "podcast/v1/suppliers/details";
	}

	/// <summary>
	/// Radio paths are bare segments with no version prefix.
	/// </summary>
	public static class Radio
	{
		public const string Station = "stations";
		public const string StationReach = "stationReach";
	}

	public static class Search
	{
		public const string TargetList = "discovery/reach/targets";
	}

	public static class TotalDigital
	{
		public const string BaseUrl = "total-digital";
		/// <summary>
		/// Resolves to total-digital/basics.
		/// </summary>
		public const string Basics = $"{BaseUrl}/basics";
	}
}
