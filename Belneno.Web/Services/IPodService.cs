/*
 * Builds podcast, supplier, network, news and search view models and returns exports as nullable
 * FileResult. The Export overloads differ by input: a PodFilterQuery, a SearchPodRequest, or an
 * isFiltered flag paired with a FilterRadio or a PodFilterQuery.
 */
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface IPodService
{
	Task<PodVM?> GetPodVM(FilterRadio filter);

	Task<PodNewsSingleVM?> GetPodNewsSingleVM(Guid id);

	Task<PodNewsVM?> GetPodNewsVM(PodNewsFilterQuery query);

	Task<PodSupplierVM?> GetPodSupplierVM(FilterRadio filter);

	Task<PodNetworkVM?> GetPodNetworkVM(SearchPodRequest query);

	Task<FileResult?> Export(PodFilterQuery query);

	Task<FileResult?> Export(bool isFiltered, FilterRadio filter);

	Task<FileResult?> Export(bool isFiltered, PodFilterQuery filter);

	Task<FileResult?> Export(SearchPodRequest filter);

	Task<PodPeriodResult?> GetCurrentPodPeriod();

	Task<SearchPodVM?> GetSearchBody(PodFilterQuery query);

	Task<Dictionary<Uri, string>?> GetSearched(string searchTerm);
}
