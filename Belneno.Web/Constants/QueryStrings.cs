/*
 * Names and preset values of URL query parameters, grouped by feature; several groups reuse one
 * parameter name and so address the same parameter. UrlBuilder's upsert methods lowercase names,
 * so camel-case names such as supplierId end up lowercase in built URLs.
 */
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Constants;

public static class QueryStrings
{
	public static class Direction
	{
		public const string Key = "direction";
		public const string Default = "";
	}

	public static class Infographics
	{
		public const string Key = "igraph";
		public const string Default = "";
	}

	public static class PaginationIndexes
	{
		public const string Key = "indexes";
		public const string Default = "0";
		public const string PodList = "10";
	}

	public static class PoddIndex
	{
		/// <summary>
		/// Same name as TablePageSize.Key.
		/// </summary>
		public const string Size = "size";
		public const string Supplier = "supplierId";
		public const string Network = "networkId";
		public const string Pod = "podcastId";
		public const string Commercial = "isCommercial";
		public const string Page = "page";
		public const string SearchTerm = "searchTerm";
		/// <summary>
		/// Same name as Sort.Key, and SortDirection matches Direction.Key, so pod sorting and the
		/// generic sort share those parameters.
		/// </summary>
		public const string SortBy = "sort";
		public const string SortDirection = "direction";
	}

	public static class Sidebar
	{
		public const string Platform = "platform";
		public const string Gender = "gender";
		public const string Age = "age";
		public const string Region = "region";
		public const string Category = "category";
		public const string Type = "type";
	}

	public static class Sort
	{
		public const string Key = "sort";
		/// <summary>
		/// Sort values are Swedish words; the non-ASCII letters in räckvidd are percent-encoded
		/// when the query is written out.
		/// </summary>
		public const string Media = "medie";
		public const string Reach = "räckvidd";
		public const string Circulation = "upplaga";
		public const string Default = "";
	}

	public static class TablePageSize
	{
		public const string Key = "size";
		/// <summary>
		/// Default is the word all while the other sizes are numeric strings, so readers of this
		/// parameter cannot assume a number.
		/// </summary>
		public const string Default = "all";
		public const string DefaultWTargetAudience = "10";
		public const string Pod = "20";
		public const string PodTopList = "20";
		public const string PodNewsList = "10";
	}

	public static class Time
	{
		public const string Key = "time";
		public const string Daily = "daily";
		public const string Weekly = "weekly";
		public const string Week = "week";
		public const string Day = "day";
		public const string Year = "year";
	}

	public static class View
	{
		public const string Key = "view";
		public const string Detailed = "detailed";
		public const string Default = "";
	}
}
