/* Handles calls and data retrieval for the print version of the overview basics page. */
using CurrieTechnologies.Razor.SweetAlert2;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Partials;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Pages.Print;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Belneno.Web.Pages.Print
{
    [Authorize]
    [Layout(typeof(OverviewLayout))]
    [Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/basics")]
    [Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/basics")]
    [Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/basics")]
    [Route("/{BasePlatform}/{BaseName}/free/{MediaName}/basics")]
    public partial class Basics : PageComponent, IDisposable
    {
        /// <summary>
        /// isLoading covers the main page load, and isLoadingEditorial separately covers the
        /// release-schedule modal contents.
        /// </summary>
        bool isLoading = true;
        bool isLoadingEditorial = true;
        private Modal publishingModal;

        [Inject]
        public ICommonService CommonService { get; set; }

        [Parameter]
        public string BasePlatform { get; set; }

        [Parameter]
        public string BaseName { get; set; }

        [Parameter]
        public string MediaName { get; set; }

        PlatformBasicsVM model = new PlatformBasicsVM();
        OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

        protected override void OnInitialized()
        {
            // Navigating to another media on the same route pattern reuses this component, so the
            // page reloads through LocationChanged instead; Dispose removes this handler.
            NavigationManager.LocationChanged += LocationChanged;

            base.OnInitialized();
        }

        protected override async Task OnInitializedAsync()
        {
            InitBodyRequest();
            await LoadData();

            isLoading = false;
        }

        /// <summary>
        /// Only reloads when NavigationManager.PathAtContains(2, "daily", "magazine") holds, so
        /// this handler does nothing on rs and free paths. It calls StateHasChanged explicitly
        /// because it runs from a NavigationManager event, not from a component event.
        /// </summary>
        protected async void LocationChanged(object sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e)
        {
            if (!NavigationManager.PathAtContains(2, "daily", "magazine"))
                return;

            isLoading = true;
            StateHasChanged();

            InitBodyRequest();
            await LoadData();

            isLoading = false;
            StateHasChanged();
        }

        async Task LoadData()
        {
            try
            {
                model = await CommonService.GetPrintBasicsBody<PlatformBasicsVM>(bodyRequest);
                // SubMenuItems being null yields null, which is not == true, so
                // HasDailyCirculation becomes false. A match on "circulation" ignores case.
                model.HasDailyCirculation = ((OverviewMenuResult)Layout.Model.Menu).SubMenuItems?.Any(x => x.Name.Equals("circulation", StringComparison.CurrentCultureIgnoreCase)) == true;
            } catch (Exception exception)
            {
                // Errors are shown through the layout instead of propagating. If the fetch throws,
                // model keeps its previous value.
                await Layout.AddErrorMessage(exception);
            }
        }

        async Task LoadReleaseSchedule()
        {
            await publishingModal.Show();

            // An EditorialScheduleId of 0 means the schedules have not been fetched yet. They are
            // fetched on the first open only, and later opens reuse them. The modal is shown
            // before fetching so it appears while loading.
            if (model.EditorialVM.EditorialScheduleId == 0)
            {
                isLoadingEditorial = true;
                model.EditorialVM = await CommonService.GetEditorialSchedules(model.MediaId, bodyRequest);
                await CommonService.LoadEditorialTables(model.EditorialVM, bodyRequest);
                isLoadingEditorial = false;
            }
        }

        async Task RefreshEditorial(ChangeEventArgs e)
        {
            isLoadingEditorial = true;

            // A value that does not parse falls back to 0, e.g. "12" gives 12 and "" gives 0, and
            // the tables are then loaded for that id.
            model.EditorialVM.EditorialScheduleId = int.TryParse(e.Value.ToString(), out var value) ? value : 0;
            await CommonService.LoadEditorialTables(model.EditorialVM, bodyRequest);

            isLoadingEditorial = false;
        }

        void InitBodyRequest()
        {
            // Rebuilt on every load so the request follows the current route.
            bodyRequest = CreatePageBodyRequest();
        }

        bool IsMapCardHidden
        {
            // The map card is hidden when model is null or AnyActiveMapNodes is false or null.
            get => model?.AnyActiveMapNodes != true;
        }


        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }
    }
}
