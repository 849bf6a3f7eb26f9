/*
 * Handles browser cookies and opening tabs by calling named JavaScript functions through the JS
 * runtime. Each method passes its arguments on unchanged and awaits the script.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Belneno.Web.Services
{
    public class CookieService : ICookieService
    {

        [Inject] private IJSRuntime JSRuntime { get; set; }
        public CookieService(IJSRuntime JSRuntime)
        {
            // The runtime comes in through the constructor, so the service works when it is
            // created directly and not only through property injection.
            this.JSRuntime = JSRuntime;
        }

        public async Task SetCookie(string name, string value, int days, string domain)
        {
            await this.JSRuntime.InvokeVoidAsync("setCookie", name, value, days, domain);
        }

        /// <summary>
        /// A null domain is passed to the script as is, and deleteCookie decides how to treat it.
        /// </summary>
        public async Task DeleteCookie(string name, string domain = null)
        {
            await this.JSRuntime.InvokeVoidAsync("deleteCookie", name, domain);
        }

        public async Task<bool> CookieExists(string name)
        {
            return await this.JSRuntime.InvokeAsync<bool>("checkCookieExists", name);
        }

        public async Task<DateTime> CookieExpires(string name)
        {
            // The JS interop layer deserializes the script's return value into a DateTime.
            return await this.JSRuntime.InvokeAsync<DateTime>("checkCookieExpires", name);
        }

        public async Task OpenUrlInNewTab(string url)
        {
            await this.JSRuntime.InvokeVoidAsync("openUrlInNewTab", url);
        }
    }
}
