/*
 * Application layout that enforces a secure connection, redirects one fixed base address to a
 * fixed page and manages whether the sidebar is open. The open state starts from a flag in local
 * storage under "AppConfig" and is forced closed on mobile; toggling the sidebar writes or removes
 * that flag. On each navigation it asks the StreamCount child to log the content path, unless
 * IsOverviewPage is true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;

namespace Belneno.Web.Shared;

[Authorize]
public partial class MainLayout : LayoutComponentBase, IDisposable
{
    [Inject]
    public NavigationManager NavigationManager { get; set; }
    
    [Inject]
    public IStorageHandler StorageHandler { get; set; }
    
    [Inject]
    public IJSRuntime JSRuntime { get; set; }
    
    private StreamCount streamCountRef = null;
    
    private bool isOpen = false;

    protected override void OnInitialized()
    {
        // Returns before subscribing, so a page that is leaving for the secure URL never handles
        // LocationChanged.
        if (!NavigationManager.IsSecureConnection())
        {
            NavigationManager.NavigateTo(NavigationManager.GetSecureConnection());
            return;
        }

        const string baseUrl = "https://podcasts.example/";
        const string redirectUrl = "https://podcasts.example/poddIndex";
        
        if (NavigationManager.BaseUri.Equals(baseUrl))
        {
            NavigationManager.NavigateTo(redirectUrl);
        }
        
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // GetValueDictionary yields an empty string when the flag is absent, so no stored flag
        // means the sidebar is open.
        isOpen = string.IsNullOrEmpty(await StorageHandler.GetValueDictionary("AppConfig", "ClosedSidebar"));
        
        if (await IsMobile())
            isOpen = false;
    }

    private async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        // Logging runs only when IsOverviewPage is false, which is when Paths() is empty or Path()
        // is "/s".
        if (IsOverviewPage)
            return;
        
        await streamCountRef.LogContentPath();
        
        await Task.CompletedTask;
    }
    
    private void OnToggleSidebarChanged()
    {
        isOpen = !isOpen;
        // Closing stores "true" (UpsertDictionary lowercases it). Opening deletes the entry, so
        // GetValueDictionary returns an empty string again.
        if (!isOpen)
            StorageHandler.UpsertDictionary("AppConfig", "ClosedSidebar", true.ToString());
        else
            StorageHandler.DeleteDictionaryItem("AppConfig", "ClosedSidebar");
    }

    private bool IsOverviewPage
    {
        get
        {
            var pathIsNotDefaultOrEmpty = NavigationManager.Paths().Any() &&
                                          NavigationManager.Path() != "/s";

            return pathIsNotDefaultOrEmpty;
        }
    }
    
    private string SidebarToggleClass
    {
        get
        {
            // Returning null adds no class while the sidebar is open.
            if (!isOpen)
                return "nosidebar";

            return null;
        }
    }

    public async Task<bool> IsMobile()
    {
        return await JSRuntime.InvokeAsync<bool>("isMobile");
    }
    
    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }
}
