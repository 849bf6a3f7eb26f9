/*
 * Builds the search view model from a ReachTableQuery and produces exports from a
 * CreateExportQuery.
 */
using Belneno.Shared.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface ISearchService
{
	Task<SearchVM?> GetSearchBody(ReachTableQuery reachTableQuery);

	Task<FileResult?> CreateExport(CreateExportQuery export);
}
