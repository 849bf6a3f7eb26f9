/*
 * Builds the technical view model from an OverviewBodyRequest; the result may be null.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface ITechnicalService
{
	Task<TechnicalVM?> GetTechnicalBody(OverviewBodyRequest request);
}
