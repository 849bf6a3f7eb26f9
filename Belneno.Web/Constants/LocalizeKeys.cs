/*
 * Holds localization key strings as constants, with one key, home.
 */
namespace Belneno.Web.Constants;

public static class LocalizeKeys
{
	public const string Home = "home";
}
