/*
 * Code-behind for an authorized Blazor page that shows print advertising data under several brand,
 * owner, package, media-house and total-digital routes. On initialization it builds one request
 * body from the page, loads the advertising view model with it and picks the first tab. Two change
 * handlers then rework that same model: one reloads the editorial tables for a chosen schedule,
 * the other reloads the advertising data for a chosen price list. Each step catches exceptions and
 * passes them to the layout's error display, and the loading flags are cleared once a step
 * finishes.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages.Base
{
    [Authorize]
    [Route("/brand/{BaseName}/brand/{MediaName}/advertising")]
    [Route("/brand/{BaseName}/total-digital/{MediaName}/advertising")]
    [Route("/owner/{BaseName}/owner/{MediaName}/advertising")]
    [Route("/package/{BaseName}/package/{MediaName}/advertising")]
    [Route("/media-house/{BaseName}/media-house/{MediaName}/advertising")]
    [Route("/basep/basefr/brand/{MediaName}/advertising")]
    [Route("/basep/basefr/media-house/{MediaName}/advertising")]
    [Route("/basep/basefr/owner/{MediaName}/advertising")]
    [Route("/basep/basefr/package/{MediaName}/advertising")]
    [Route("/basep/basefr/total-digital/{MediaName}/advertising")]
    [Layout(typeof(OverviewLayout))]
    public partial class Advertising : PageComponent
    {
        [Inject]
        public ICommonService CommonService { get; set; } = null!;
        [Inject]
        public IAdvertisingService AdvertisingService { get; set; } = null!;

        [Parameter] public string BasePlatform { get; set; } = null!;
        [Parameter] public string BaseName { get; set; } = null!;
        [Parameter] public string MediaName { get; set; } = null!;

        private bool isLoading = true;
        private PrintAdvertisingVM model = new();
        private bool isLoadingEditorial = false;
        /// <summary>
        /// Built once during initialization and reused by the initial load and by every editorial
        /// reload.
        /// </summary>
        private Belneno.Shared.Models.Requests.OverviewBodyRequest bodyRequest = new();
        private Enums.AdvertisingTabs activeTab;

        protected override async Task OnInitializedAsync()
        {
            // Must run before LoadData, because the service call reads this request.
            bodyRequest = CreatePageBodyRequest();
            await LoadData();
            // Cleared even if the load failed, since LoadData catches and reports its own errors.
            isLoading = false;
        }

        private async Task LoadData()
        {
            try
            {
                model = await AdvertisingService.GetPrintAdvertisingVM(bodyRequest);
                // The first offered tab is the default; an empty Tabs list raises here and is
                // reported by the catch below.
                activeTab = model.Tabs[0];
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
        }

        private async Task RefreshEditorial(ChangeEventArgs e)
        {
            isLoadingEditorial = true;
            try
            {
                // A null or non-numeric value becomes 0, so "12" selects schedule 12 while ""
                // selects 0.
                model.EditorialVM.EditorialScheduleId = int.TryParse(e.Value?.ToString(), out int val) ? val : 0;
                await CommonService.LoadEditorialTables(model.EditorialVM, bodyRequest);
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
            finally
            {
                isLoadingEditorial = false;
            }
        }

        private async Task RefreshVMs(ChangeEventArgs e)
        {
            isLoading = true;
            model.ActivePriceListId = e.Value?.ToString()!;
            try
            {
                await AdvertisingService.LoadAdvertisingVMs(model);
                // The current tab is kept if the new price list still offers it, otherwise the
                // view falls back to Prices.
                activeTab = model.Tabs.Contains(activeTab) ? activeTab : Enums.AdvertisingTabs.Prices;
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
            finally
            {
                isLoading = false;
            }
        }
        private void SelectTab(Enums.AdvertisingTabs tab) => activeTab = tab;
        private string ActiveTab(Enums.AdvertisingTabs tab) => (tab == activeTab).ToLowerString();
    }
}
