/*
 * Produces an export as a nullable FileResult from a CreateExportQuery.
 */
using Belneno.Shared.Models;
using Belneno.Web.Models.Queries;

namespace Belneno.Web.Services;

public interface IMediaService
{
	Task<FileResult?> CreateExport(CreateExportQuery export);
}
