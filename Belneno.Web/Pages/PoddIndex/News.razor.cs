/*
 * Loads a paged news list from IPodService, using a filter built from the current URL's query, and
 * reloads it when navigation stays on the news path. OnInitialized subscribes to
 * NavigationManager.LocationChanged and Dispose unsubscribes, so the two must stay paired. The
 * first render and each later matching navigation both run LoadData, which replaces the model and
 * toggles isLoading.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Belneno.Shared.Models;
using Belneno.Web.Enums;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using System.Net.Http;
using Belneno.Web.Services;
using Belneno.Web.Models;
using Belneno.Web.Extensions;

namespace Belneno.Web.Pages.PoddIndex
{
    [Authorize, AllowAnonymous]
    [Layout(typeof(PodOverviewLayout))]
    [Route("/poddindex/news")]
    public partial class News : PageComponent , IDisposable
    {
        [Inject]
        public IPodService PodService { get; set; }

        [Parameter]
        public Guid Id { get; set; }
        
        private bool isLoading = true;
        /// <summary>
        /// Starts as an empty view model so the markup can bind to it before the first load
        /// finishes, or after a load fails.
        /// </summary>
        private PodNewsVM model = new PodNewsVM();
        
        
        #region Lifecycle

        protected override void OnInitialized()
        {
            this.NavigationManager.LocationChanged += this.LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadData();
        }
        
        protected async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Navigations whose path lacks this segment are ignored, so leaving the page does not
            // trigger a fetch.
            if (!(NavigationManager.Path().Contains("poddindex/news")))
            {
                return;
            }
            await LoadData();

            // The event fires outside Blazor's own lifecycle, so the page is not re-rendered
            // unless asked.
            StateHasChanged();
        }

        #endregion
        
        
        #region Methods

        private async Task LoadData()
        {
            isLoading = true;

            var query = this.NavigationManager.QueryAsObject<PodNewsFilterQuery>();
            
            // While debugging, service exceptions are not caught and surface directly. Otherwise
            // the layout shows them and model keeps its previous value.
            if (IsDebugging)
            {
                model = await PodService.GetPodNewsVM(query);
            }
            else
            {
                try
                {
                    model = await PodService.GetPodNewsVM(query);
                }
                catch (Exception ex)
                {
                    await Layout.AddErrorMessage(ex);
                }
            }

            isLoading = false;
        }
        
        
        private String CreatePaginationUrl(Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            // Uri.Query keeps its leading '?', so a uri with query ?page=2&size=10 yields BaseUri
            // + "poddindex/news?page=2&size=10".
            return NavigationManager.BaseUri + "poddindex/news" + uri.Query;
        }

        public void Dispose()
        {
            this.NavigationManager.LocationChanged -= this.LocationChanged;
        }

        #endregion

    }
}
