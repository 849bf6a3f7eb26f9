/*
 * Renders an authorized layout that keeps a sidebar open or closed and reports navigation to a
 * StreamCount component. Initialization redirects to the secure form of the address if needed,
 * subscribes to location changes, then reads the stored sidebar state, forcing it closed on
 * mobile. The render tree captures the StreamCount reference that the location handler later
 * calls.
 */
using Belneno.Shared;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using AppConfig = Belneno.Web.Constants.StorageKeys.AppConfig;

namespace Belneno.Web.Shared;

[Authorize]
public class MinimalLayout : OverviewLayout, IDisposable
{
    private StreamCount streamCountRef;
    private bool isOpen;

    [Inject] public NavigationManager NavigationManager { get; set; }
    [Inject] public IStorageHandler StorageHandler { get; set; }
    [Inject] public IJSRuntime JSRuntime { get; set; }

    protected override void OnInitialized()
    {
        if (!NavigationManager.IsSecureConnection())
        {
            NavigationManager.NavigateTo(NavigationManager.GetSecureConnection());
        }
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // The sidebar counts as open only when no ClosedSidebar value is stored, so a missing item
        // means open.
        isOpen = string.IsNullOrEmpty(await StorageHandler.GetValueDictionary(nameof(AppConfig),
            nameof(AppConfig.ClosedSidebar)));

        // This check runs after the stored value is read, so a mobile result overrides a saved
        // open state.
        if (await IsMobile())
        {
            isOpen = false;
        }
    }

    private async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        // Overview pages log nothing; any other location logs a null content path through the
        // captured StreamCount.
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
        // Closing stores "True", while opening removes the key instead of storing false, which
        // matches the empty check at startup.
        if (!isOpen)
        {
            StorageHandler.UpsertDictionary(nameof(AppConfig),
                nameof(AppConfig.ClosedSidebar), true.ToString());
        }
        else
        {
            StorageHandler.DeleteDictionaryItem(nameof(AppConfig),
                nameof(AppConfig.ClosedSidebar));
        }
    }

    /// <summary>
    /// True when there are path segments and the path is not "/s", so both "/s" and a path with no
    /// segments count as non-overview.
    /// </summary>
    private bool IsOverviewPage => NavigationManager.Paths().Any() && NavigationManager.Path() != "/s";
	/// <summary>
	/// When open this is null, so the class attribute ends in a trailing space with no extra class.
	/// </summary>
	private string SidebarToggleClass => isOpen ? null : "nosidebar";

    public async Task<bool> IsMobile()
    {
        return await JSRuntime.InvokeAsync<bool>("isMobile");
    }

    public void Dispose()
    {
        // Detaching the handler stops navigation events from reaching this layout after disposal.
        NavigationManager.LocationChanged -= LocationChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<StreamCount>(0);
        // LocationChanged logs through the reference captured here.
        builder.AddComponentReferenceCapture(1, value => streamCountRef = (StreamCount)value);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "page-columns responsive--index");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "outer-block responsive hidden " + SidebarToggleClass);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "page-content overflow-y-scroll");
        builder.AddAttribute(9, "style", "margin:0;padding:0;background-color:white;");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "page-width-max");
        // Pages report their errors to this layout, as they do to OverviewLayout.
        builder.OpenComponent<CascadingValue<OverviewLayout>>(13);
        builder.AddAttribute(14, "Value", this);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Errors>(16);
            content.AddAttribute(17, "ErrorMessages", errorMessages);
            content.CloseComponent();
            content.AddContent(18, Body);
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
