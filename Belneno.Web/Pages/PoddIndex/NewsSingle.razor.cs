/*
 * Shows one news item, fetched from IPodService by the route's Id. OnInitialized subscribes to
 * LocationChanged, LoadData runs on first load and on each matching navigation, and Dispose
 * unsubscribes.
 */
using System;
using System.Threading.Tasks;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using System.Net.Http;
using Belneno.Web.Services;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Extensions;

namespace Belneno.Web.Pages.PoddIndex
{
    [Authorize, AllowAnonymous]
    [Layout(typeof(PodOverviewLayout))]
    [Route("/poddindex/news/{Id:guid}")]
    public partial class NewsSingle : PageComponent , IDisposable
    {
        [Inject]
        public IPodService PodService { get; set; }

        [Inject] 
        public AppSettings AppSettings { get; set; }
        
        [Parameter]
        public Guid Id { get; set; }
        
        
        private bool isLoading = true;
        private PodNewsSingleVM model = new PodNewsSingleVM();

        /// <summary>
        /// Fixed link back to the news list, starting at page 1 with 10 items.
        /// </summary>
        public string PodNewsHref => "poddindex/news?page=1&size=10&indexes=6";
        /// <summary>
        /// Built from the configured API base URL and Id, so the address changes whenever the
        /// router sets a new Id.
        /// </summary>
        public string ImageUrl => $"{AppSettings.ClientConfigurations.Api.BaseUrl}podcast/v1/news/{Id}/image";
        
        #region Lifecycle

        protected override void OnInitialized()
        {
            NavigationManager.LocationChanged += LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadData();
        }
        
        protected async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // This check matches both this route and the list route, since both contain
            // poddindex/news.
            if (!(NavigationManager.Path().Contains("poddindex/news")))
            {
                return;
            }
            await LoadData();

            StateHasChanged();
        }

        #endregion
        
        
        #region Methods

        private async Task LoadData()
        {
            isLoading = true;
            
            // Outside debugging, a failed fetch is reported through the layout and the previous
            // model stays. When debugging, the exception escapes and isLoading remains true.
            if (IsDebugging)
            {
                model = await PodService.GetPodNewsSingleVM(Id);
            }
            else
            {
                try
                {
                    model = await PodService.GetPodNewsSingleVM(Id);
                }
                catch (Exception ex)
                {
                    await Layout.AddErrorMessage(ex);
                }
            }

            isLoading = false;
        }

        public void Dispose()
        {
            this.NavigationManager.LocationChanged -= this.LocationChanged;
        }

        #endregion

    }
}
