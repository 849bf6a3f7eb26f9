/*
 * Gives pages shortcuts for JavaScript calls, builds an overview request from the current address,
 * and navigates to a new path while keeping the current query string.
 */
using System.Linq;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Microsoft.JSInterop;

namespace Belneno.Web.Pages;

public abstract partial class PageComponent
{
    public async Task JSInvokeVoidAsync(string identifier)
    {
        await JSRuntime.InvokeVoidAsync(identifier);
    }
    
    public async Task JSInvokeVoidAsync(string identifier, params object[] args)
    {
        await JSRuntime.InvokeVoidAsync(identifier, args);
    }
    
    
    /// <summary>
    /// Query values are mapped first, then path positions 0 to 4 fill platform, base name, media
    /// platform, media name and area; absent positions leave default values, and only positions 1
    /// and 3 are URL-decoded.
    /// </summary>
    protected OverviewBodyRequest CreatePageBodyRequest()
    {
        var path = NavigationManager.Paths();
        var request = NavigationManager.QueryAsObject<OverviewBodyQuery>().ToApiModel();
        request.BasePlatform = path.ElementAtOrDefault(0);
        request.FriendlyBaseName = path.ElementAtOrDefault(1)?.UrlDecode();
        request.MediaPlatform = path.ElementAtOrDefault(2);
        request.MediaFriendly = path.ElementAtOrDefault(3)?.UrlDecode();
        request.Area = path.ElementAtOrDefault(4);
        return request;
    }

    protected void NavigateToPath(string path)
    {
        var url = QueryBuilder.Begin(NavigationManager.Uri)
            .SetPath(path)
            .SetQueryString(NavigationManager.Query())
            .ToUrl();

        // Navigates inside the app without a full page reload and adds a history entry.
        NavigationManager.NavigateTo(url, false, false);
    }
    
    /// <summary>
    /// For value types, defaults such as 0 or false also count as a match.
    /// </summary>
    public bool IsNullOrDefault<T>(T obj) =>  EqualityComparer<T>.Default.Equals(obj, default(T)) || obj is null;
}
