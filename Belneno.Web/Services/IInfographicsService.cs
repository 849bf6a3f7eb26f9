/*
 * Each method pairs an OverviewBodyRequest with a sequence of MediaResult items and returns
 * nullable interest, spending, reach, circulation or coverage results. The IList<MediaResult> that
 * ICommonService.GetMedias returns fits the medias parameter once checked for null.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface IInfographicsService
{
	Task<IList<InterestTable>?> GetInterestResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias);

	Task<IList<SpendingTable>?> GetSpendingResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias);

	Task<InfographicsReachResult?> GetReachResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias);

	Task<List<CirculationVM>?> GetCirculationResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias);

	Task<List<HouseholdVM>?> GetCoverageResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias);
}
