/*
 * App route paths, each starting with a slash: the root, a filtered base and search.
 */
namespace Belneno.Web.Constants;

public static class Routes
{
	public const string Base = "/";
	public const string FilteredBase = "/b";
	public const string Search = "/s";
}
