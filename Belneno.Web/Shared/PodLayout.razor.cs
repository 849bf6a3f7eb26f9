/*
 * Renders a page layout that requires authorization and wraps each page in a StreamCount
 * component, a sidebar, a nav menu, an error list, the page body and a footer. OnInitialized
 * redirects to a secure connection when the current one is not secure; otherwise it subscribes to
 * location changes, and Dispose unsubscribes. The sidebar open state is read from stored AppConfig
 * data at startup and then flipped by the Sidebar's toggle callback, which saves the choice. On
 * navigation, the StreamCount reference captured during rendering is asked to log the content path
 * unless IsOverviewPage is true.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared;

[Authorize]
public class PodLayout : OverviewLayout, IDisposable
{
    [Inject] public NavigationManager NavigationManager { get; set; } = default!;
    [Inject] public IStorageHandler StorageHandler { get; set; } = default!;
    [Inject] public IJSRuntime JSRuntime { get; set; } = default!;

    private StreamCount streamCountRef = default!;
    private bool isOpen;

    protected override void OnInitialized()
    {
        // Only run on a secure connection
        if (!NavigationManager.IsSecureConnection())
        {
            // Returning here skips the LocationChanged subscription, so no path logging is set up
            // for this instance.
            NavigationManager.NavigateTo(NavigationManager.GetSecureConnection(), false, false);
            return; // Skip the rest of this method
        }
        
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // An absent or empty stored ClosedSidebar value means open; any non-empty value, such as
        // "True", means closed.
        isOpen = string.IsNullOrEmpty(await StorageHandler.GetValueDictionary("AppConfig", "ClosedSidebar"));

        // This runs after the stored value is read, so on mobile the sidebar always starts closed
        // whatever was saved, and nothing is written back.
        if (await IsMobile())
        {
            isOpen = false;
        }
    }

    private async void LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // Abort mission
        if (IsOverviewPage)
        {
            return;
        }

        await Task.CompletedTask;

        // streamCountRef is assigned by the reference capture during rendering, so this relies on
        // at least one render having happened before navigation.
        await streamCountRef.LogContentPath(null);
    }

    private void OnToggleSidebarChanged()
    {
        // Opening deletes the key, so the next startup reads an empty value and opens the sidebar.
        // Closing stores "True", which is non-empty and keeps it closed.
        isOpen = !isOpen;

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
    /// This is false for an empty path and for exactly "/s". For example, "/s/x" gives true.
    /// </summary>
    private bool IsOverviewPage => NavigationManager.Paths().Any()
        && NavigationManager.Path() != "/s";

    /// <summary>
    /// When the sidebar is closed, "nosidebar" is appended to the wrapper's class list.
    /// </summary>
    private string SidebarToggleClass => isOpen 
        ? "" 
        : "nosidebar";

    public async Task<bool> IsMobile() => await JSRuntime.InvokeAsync<bool>("isMobile");

    public void Dispose() => NavigationManager.LocationChanged -= LocationChanged;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<StreamCount>(0);
        builder.AddComponentReferenceCapture(1, component => streamCountRef = (StreamCount)component);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "page-columns responsive--index");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "outer-block responsive hidden " + SidebarToggleClass);

        builder.OpenComponent<Sidebar>(7);
        builder.AddAttribute(8, "ToggleSidebarChanged", EventCallback.Factory.Create(this, OnToggleSidebarChanged));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n        \r\n        ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "page-content overflow-y-scroll");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "page-width-max");
        builder.OpenComponent<NavMenu>(14);
        builder.AddAttribute(15, "Class", "mb-6");
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\r\n                ");
        // Pages report their errors to this layout, as they do to OverviewLayout.
        builder.OpenRegion(17);
        // Sequence numbers restart at 0 here because the region opened above scopes them.
        builder.OpenComponent<CascadingValue<OverviewLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        // The errors from OverviewLayout's errorMessages render above the page Body.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Errors>(3);
            content.AddAttribute(4, "ErrorMessages", errorMessages);
            content.CloseComponent();
            content.AddContent(5, Body);
        }));
        builder.CloseComponent();
        builder.CloseRegion();
        builder.CloseElement();

        builder.AddMarkupContent(18, "\r\n            \r\n            ");
        builder.OpenComponent<CopyrightFooter>(19);
        builder.CloseComponent();

        // These three calls close the divs opened at sequences 10, 5 and 3, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
