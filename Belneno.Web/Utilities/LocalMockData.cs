using Belneno.Shared.Models.Radio.Requests;
using MockData.Utilities;
using Belneno.Shared.Models;
using System.Text;
using Belneno.Web.Models.Queries;

namespace Belneno.Web.Utilities
{
    public static class LocalMockData
    {
        internal static FileResult GetTempExportFile(PodFilterQuery apiQuery)
        {
            // Encoding.ASCII writes any character outside ASCII as '?', so the byte count always
            // equals the string's length.
            return new FileResult
            {
                FileContents = Encoding.ASCII.GetBytes(MockHelpers.GetRandomString()),
                ContentType = "text/plain",
                FileDownloadName = "utkast.txt"
            };
        }
        /// <summary>
        /// Has the same body as the PodFilterQuery overload; only the parameter type differs.
        /// </summary>
        internal static FileResult GetTempExportFile(CreateExport apiQuery)
        {
            return new FileResult
            {
                FileContents = Encoding.ASCII.GetBytes(MockHelpers.GetRandomString()),
                ContentType = "text/plain",
                FileDownloadName = "utkast.txt"
            };
        }

        internal static FileResult GetTempExportFile(FilterRadio filter)
        {
            return new FileResult
            {
                FileContents = Encoding.ASCII.GetBytes(MockHelpers.GetRandomString()),
                ContentType = "text/plain",
                FileDownloadName = "utkast.txt"
            };
        }
    }
}
