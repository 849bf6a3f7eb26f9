/*
 * Converts the export query to its API model, waits 1.5 seconds, then returns a file built from
 * local data for that model.
 */
using Belneno.Shared.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Utilities;

namespace Belneno.Web.Services
{
    public class MediaService : IMediaService
    {
        public async Task<FileResult> CreateExport(CreateExportQuery query)
        {
            var apiQuery = query.ToApiModel();

            await Task.Delay(1500);

            return LocalMockData.GetTempExportFile(apiQuery);
        }
    }
}
