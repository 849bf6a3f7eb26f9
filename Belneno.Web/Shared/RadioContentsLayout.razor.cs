/*
 * Layout that wraps radio pages with a stream counter, a navigation menu, a breadcrumb bar, the
 * page body and a footer. On initialization it may redirect: first to a secure address, then from
 * one fixed base URI to a fixed content URL. It then subscribes to location changes, which log the
 * content path through the captured StreamCount reference. The sidebar's open state is read from
 * stored app config, forced closed on mobile, and saved again on each toggle.
 */
using Belneno.Shared;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

[Authorize]
public class RadioContentsLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so LocationChanged relies on the first
    /// render having run.
    /// </summary>
    private StreamCount streamCountRef = null!;
    private bool isOpen;

    [Inject] public NavigationManager NavigationManager { get; set; } = null!;
    [Inject] public IStorageHandler StorageHandler { get; set; } = null!;

    [Inject] public IJSRuntime JSRuntime { get; set; } = null!;

    protected override void OnInitialized()
    {
        // Returning here skips the LocationChanged subscription; removing an unsubscribed handler
        // in Dispose is then harmless.
        if (!NavigationManager.IsSecureConnection())
        {
            NavigationManager.NavigateTo(NavigationManager.GetSecureConnection());
            return;
        }

        // Must change content URL after redirection to work around Blazor redirection processing issue.
        string redirFromUrl = "https://podcast-index.example/";
        string redirToUrl = "https://podcast-index.example/poddIndex";

        if (NavigationManager.BaseUri.Equals(redirFromUrl))
        {
            NavigationManager.NavigateTo(redirToUrl);
        }
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // Any non-empty stored "ClosedSidebar" value keeps the sidebar closed, and a true result
        // from IsMobile also closes it.
        isOpen = string.IsNullOrEmpty(await StorageHandler.GetValueDictionary("AppConfig", "ClosedSidebar"));

        if (await IsMobile()) isOpen = false;
    }

    private async void LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        //Runs only for episode list pages, not for smart play.
        if (IsOverviewPage)
            return;

        // Passes null to LogContentPath on every qualifying navigation.
        await streamCountRef.LogContentPath(null);
        await Task.CompletedTask;
    }

    /// <summary>
    /// True only when the path has at least one segment and is not "/s"; for example, "/s" gives
    /// false, so LocationChanged logs.
    /// </summary>
    private bool IsOverviewPage
    {
        get
        {
            return NavigationManager.Paths().Any() && NavigationManager.Path() != "/s";
        }
    }

    /// <summary>
    /// Only the closed state is stored, so a missing key, the default, reads as open on the next
    /// load.
    /// </summary>
    private void OnToggleSidebarChanged()
    {
        isOpen = !isOpen;

        if (isOpen == false)
        {
            StorageHandler.UpsertDictionary("AppConfig", "ClosedSidebar", true.ToString());
        }
        else
        {
            StorageHandler.DeleteDictionaryItem("AppConfig", "ClosedSidebar");
        }
    }

    /// <summary>
    /// Null when open, so only the closed state adds a class.
    /// </summary>
    private string? SidebarToggleClass => isOpen ? null : "nosidebar";

    public async Task<bool> IsMobile()
    {
        return await JSRuntime.InvokeAsync<bool>("isMobile");
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Incremented once per frame call in a fixed order, so each call gets the same sequence
        // number on every render.
        int seq = 0;

        builder.OpenComponent<StreamCount>(seq++);
        // Assigns streamCountRef so LocationChanged can call LogContentPath on the rendered
        // StreamCount instance.
        builder.AddComponentReferenceCapture(seq++, value => streamCountRef = (StreamCount)value);
        builder.CloseComponent();
        builder.AddMarkupContent(seq++, "\r\n\r\n");

        builder.OpenElement(seq++, "div");
        builder.AddAttribute(seq++, "class", "outer-block responsive page-full-width");

        builder.OpenComponent<NavMenu>(seq++);
        builder.AddAttribute(seq++, "Class", "mb-5");
        builder.CloseComponent();
        builder.AddMarkupContent(seq++, "\r\n\r\n    ");

        builder.AddMarkupContent(seq++,
            "<div class=\"breadcrumbs d-flex justify-content-between align-items-center mt-5\">" +
            "<ul class=\"d-flex\"><li><a href=\"/start\">Hem</a></li>\r\n            " +
            "<li><a href=\"/radio\">Radio</a></li></ul></div>\r\n\r\n    ");

        builder.AddContent(seq++, Body);
        builder.AddMarkupContent(seq++, "\r\n\r\n    ");

        builder.OpenComponent<CopyrightFooter>(seq++);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
