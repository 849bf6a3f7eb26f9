#nullable disable
using Belneno.Web.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class RadioDetailsLayout : LayoutComponentBase, IDisposable
    {
        [Inject]
        public NavigationManager NavigationManager { get; set; }
        [Inject] 
        public Utilities.IStorageHandler StorageHandler { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        private StreamCount streamCountRef;
        private bool isOpen;

        protected override void OnInitialized()
        {
            if (!NavigationManager.IsSecureConnection())
            {
                // Returning here skips the LocationChanged subscription for this instance.
                NavigationManager.NavigateTo(NavigationManager.GetSecureConnection(), false, replace: false);
                return;
            }

            string baseUri = "https://podcasts.example/";
            string redirectTo = "https://podcasts.example/poddIndex";

            if (NavigationManager.BaseUri.Equals(baseUri))
            {
                NavigationManager.NavigateTo(redirectTo, false, false);
            }

            NavigationManager.LocationChanged += LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            // The sidebar starts open only when the ClosedSidebar value is missing or empty.
            isOpen = string.IsNullOrEmpty(await StorageHandler.GetValueDictionary("AppConfig", "ClosedSidebar"));

            // The JavaScript function isMobile decides this, and on mobile the sidebar starts
            // closed whatever was stored.
            if (await IsMobile())
            {
                isOpen = false;
            }
        }

        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            if (IsOverviewPage)
            {
                return;
            }

            await streamCountRef.LogContentPath(null);

            await Task.CompletedTask;
        }

        private void OnToggleSidebarChanged()
        {
            isOpen = !isOpen;

            // The stored value tracks the closed state: opening deletes it, and closing stores
            // "True", which OnInitializedAsync reads as closed because it is non-empty.
            if (isOpen)
            {
                StorageHandler.DeleteDictionaryItem("AppConfig", "ClosedSidebar");
            }
            else
            {
                StorageHandler.UpsertDictionary("AppConfig", "ClosedSidebar", true.ToString());
            }
        }

        /// <summary>
        /// False when Paths() yields nothing or Path() is exactly "/s".
        /// </summary>
        private bool IsOverviewPage { get => NavigationManager.Paths().Any() && NavigationManager.Path() != "/s"; }

        private string SidebarToggleClass { get => isOpen ? null : "nosidebar"; }
        

        public async Task<bool> IsMobile()
        {
            return await JSRuntime.InvokeAsync<bool>("isMobile");
        }

        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }

        /// <summary>
        /// Sequence numbers 0 to 11 are fixed per call site so the renderer can match frames across
        /// renders, so changes to this markup need renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<StreamCount>(0);
            // Gives LocationChanged the rendered StreamCount instance to call.
            builder.AddComponentReferenceCapture(1, value => streamCountRef = (StreamCount)value);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "outer-block responsive page-full-width");
            builder.OpenComponent<NavMenu>(5);
            builder.AddAttribute(6, "Class", "mb-5");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n    \r\n    ");
            builder.AddContent(8, Body);
            builder.AddMarkupContent(9, "\r\n\r\n    ");
            builder.OpenComponent<CopyrightFooter>(10);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
