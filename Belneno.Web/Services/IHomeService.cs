/*
 * Builds the home view model from a TotalReachQuery; the result may be null.
 */
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface IHomeService
{
	Task<HomeVM?> GetHomeBody(TotalReachQuery totalReachQuery);
}
