/*
 * Async cookie setting with a day count and domain, deletion, an existence check, and opening a
 * URL in a new tab.
 */
namespace Belneno.Web.Services;

public interface ICookieService
{
	Task SetCookie(string name, string value, int days, string domain);

	Task DeleteCookie(string name, string? domain = null);

	Task<bool> CookieExists(string name);
	Task OpenUrlInNewTab(string url);
}
