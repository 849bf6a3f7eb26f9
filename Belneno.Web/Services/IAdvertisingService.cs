/*
 * Builds print and digital advertising view models from an OverviewBodyRequest; the
 * LoadAdvertisingVMs overloads take an already built model of either kind and return no value.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface IAdvertisingService
{
	Task<PrintAdvertisingVM> GetPrintAdvertisingVM(OverviewBodyRequest request);

	Task<DigitalAdvertisingVM> GetDigitalAdvertisingVM(OverviewBodyRequest request);

	Task LoadAdvertisingVMs(PrintAdvertisingVM model);

	Task LoadAdvertisingVMs(DigitalAdvertisingVM model);
}
