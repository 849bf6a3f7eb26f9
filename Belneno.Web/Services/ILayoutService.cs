/*
 * Builds the overview layout model from a menu request; the result may be null.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface ILayoutService
{
	Task<OverviewLayoutVM?> GetOverviewLayout(OverviewMenuRequest request);
}
