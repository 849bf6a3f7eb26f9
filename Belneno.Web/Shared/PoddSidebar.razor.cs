/*
 * Sidebar component for signed-in users that loads its filter options once when initialized and
 * sets a flag if the app is served from one fixed base URI. Toggling the menu is handed to the
 * parent through a callback.
 */
using Belneno.Shared;
using Belneno.Web.Models;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class PoddSidebar : ComponentBase
    {
        [Parameter]
        public EventCallback ToggleSidebarChanged { get; set; }

        [Inject]
        private IStringLocalizer<App> Localize { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        private bool isPoddIndex = false;

        private BaseSideFilter filterOptions = null!;

        protected override void OnInitialized()
        {
            filterOptions = SidebarData.SidebarFilterOptions();

            var baseUri = "https://poddindex.example/";
            // The match is exact and case-sensitive, so any difference in casing or trailing slash
            // leaves the flag false.
            if (NavigationManager.BaseUri.Equals(baseUri))
                isPoddIndex = true;
        }

        private void ToggleNavMenu()
        {
            // This component stores no open or closed state of its own; it only signals the
            // parent.
            ToggleSidebarChanged.InvokeAsync();
        }
    }
}
