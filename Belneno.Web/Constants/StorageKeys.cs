/*
 * Key strings for stored app configuration: the AppConfig name itself plus keys for sidebar state,
 * a filter query string and a search-load flag.
 */
using Belneno.Web.Models;

namespace Belneno.Web.Constants;

public static class StorageKeys
{
	public static class AppConfig
	{
		public const string Key = "AppConfig";
		public const string ClosedSidebar = "ClosedSidebar";
		public const string FilterQueryString = "FilterQueryString";
		public const string IsSearchLoad = "IsSearchLoad";
	}
}
