/*
 * Extension on IJSRuntime that hands a FileResult to the JavaScript function whose name is held in
 * Functions.Download.
 */
using Belneno.Shared.Models;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Belneno.Web.Utilities
{
    public static class JsHelper
    {
        public static async Task Download(this Microsoft.JSInterop.IJSRuntime JS, FileResult file)
        {
            // The script gets one object whose base64, filename and mime fields carry the Base64
            // bytes, download name and content type.
            await JS.InvokeVoidAsync(Functions.Download, new { base64 = System.Convert.ToBase64String(file.FileContents), filename = file.FileDownloadName, mime = file.ContentType });
        }

        public static class Functions
        {
            public const string Download = "download";
        }
    }
}
