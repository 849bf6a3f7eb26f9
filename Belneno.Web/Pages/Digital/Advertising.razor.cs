/*
 * Blazor page showing the advertising data of one digital medium, reachable through three route
 * variants that differ only in the medium kind segment. On start it builds the request from the
 * page, loads the view model and selects the first tab. Dropdown changes then refresh part of the
 * model in place: a schedule change reloads only the editorial tables, while a price list change
 * reloads the advertising view models and checks the selected tab. Load failures are reported
 * through the layout instead of being thrown.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Linq;

namespace Belneno.Web.Pages.Digital
{
    [Authorize]
    [Layout(typeof(Shared.OverviewLayout))]
    [Route("/{BasePlatform}/{BaseName}/mobile-app/{MediaName}/advertising")]
    [Route("/{BasePlatform}/{BaseName}/mobile/{MediaName}/advertising")]
    [Route("/{BasePlatform}/{BaseName}/desktop/{MediaName}/advertising")]
    public partial class Advertising : PageComponent
    {
        [Inject]
        public ICommonService CommonService { get; set; }
        [Inject]
        public IAdvertisingService AdvertisingService { get; set; }

        [Parameter]
        public string BasePlatform { get; set; }
        [Parameter]
        public string BaseName { get; set; }
        [Parameter]
        public string MediaName { get; set; }

        private bool isLoading = true;
        /// <summary>
        /// Tracks only the editorial reload and is kept apart from isLoading.
        /// </summary>
        private bool isLoadingEditorial = false;

        private DigitalAdvertisingVM model = new DigitalAdvertisingVM();
        private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

        private AdvertisingTabs activeTab;

        protected async override Task OnInitializedAsync()
        {
            // Built before LoadData because both the initial load and later refreshes send this
            // same request object.
            bodyRequest = CreatePageBodyRequest();

            await LoadData();

            // Cleared even after a failed load, because LoadData catches and reports its own
            // exceptions.
            isLoading = false;
        }

        private async Task LoadData()
        {
            try
            {
                model = await AdvertisingService.GetDigitalAdvertisingVM(bodyRequest);
                // If the loaded model has no tabs this indexing throws, and the catch below
                // reports it.
                activeTab = model.Tabs[0];
            }
            catch (Exception x)
            {
                await Layout.AddErrorMessage(x);
            }
        }

        private async Task RefreshEditorial(ChangeEventArgs e)
        {
            isLoadingEditorial = true;

            try
            {
                // A value that is not an integer becomes schedule id 0; for example "12" gives 12
                // and "abc" gives 0.
                model.EditorialVM.EditorialScheduleId = int.TryParse(e.Value.ToString(), out var iValue) ? iValue : 0;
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

            // Set before the try, so the chosen id stays on the model even if the reload fails.
            model.ActivePriceListId = e.Value.ToString();
            try
            {
                await AdvertisingService.LoadAdvertisingVMs(model);

                // The current tab is kept only if the reloaded model still offers it; otherwise
                // the page falls back to the Prices tab.
                activeTab = model.Tabs.Contains(activeTab)
                    ? activeTab
                    : AdvertisingTabs.Prices;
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

        private void SelectTab(AdvertisingTabs tab)
            => activeTab = tab;

        /// <summary>
        /// Returns the text form of whether the given tab is selected, produced by ToLowerString,
        /// for use in the markup.
        /// </summary>
        private string ActiveTab(AdvertisingTabs tab)
            => activeTab.Equals(tab).ToLowerString();
    }
}
