/*
 * Layout that adds two stylesheets ahead of the page body. On initialization it first redirects to
 * a secure connection when needed. If the connection is secure, it loads the current pod period,
 * redirects when the base URI exactly matches one of three landing hosts, and then subscribes to
 * location changes.
 */
using System.Linq;
using System.Threading.Tasks;
using Belneno.Web.Extensions;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Shared;

[Authorize]
public class HomePageLayout : LayoutComponentBase
{
    [Inject] public NavigationManager NavigationManager { get; set; }
    [Inject] public IPodService PodService { get; set; }
    private StreamCount streamCountRef;
    private bool IsOverviewPage => NavigationManager.Paths().Any() && NavigationManager.Path() != "/s";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" type=\"text/css\" href=\"https://maxcdn.bootstrapcdn.com/font-awesome/4.7.0/css/font-awesome.min.css\">\r\n<link href=\"css/home/home-all.css?2\" rel=\"stylesheet\">\r\n\r\n");
        builder.AddContent(1, Body);
    }

    /// <summary>
    /// The framework awaits this task, so exceptions from the awaits below reach the caller.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!NavigationManager.IsSecureConnection())
        {
            NavigationManager.NavigateTo(NavigationManager.GetSecureConnection(), false, false);
            // Returning here skips the pod lookup, the landing redirects and the LocationChanged
            // subscription for the insecure request.
            return;
        }

        // A null result leaves week and year empty in the query string built below.
        var podResult = await PodService.GetCurrentPodPeriod();

        string belnenolanding = "https://partner.analytics.example/";

        string belnenolocation = $"/poddindex/sr?sort=reach&direction=desc&week={podResult?.Week}&year={podResult?.Year}&supplierid=0d60154d-4998-47b5-d8eb-08da752edf7e&size=all&indexes=10&page=1";

        // Equals is an exact, case-sensitive string comparison, so the trailing slash must match.
        // The three landing strings differ, so at most one redirect fires.
        if (NavigationManager.BaseUri.Equals(belnenolanding))
        {
            NavigationManager.NavigateTo(belnenolocation, false, false);
        }

        string poddindexlanding = "https://index.analytics.example/";

        string poddindexlocation = "https://index.analytics.example/poddIndex";

        if (NavigationManager.BaseUri.Equals(poddindexlanding))
        {
            NavigationManager.NavigateTo(poddindexlocation, false, false);
        }

        string poddindexfreelanding = "https://free.analytics.example/";

        string poddindexfreelocation = "https://free.analytics.example/poddIndex";

        if (NavigationManager.BaseUri.Equals(poddindexfreelanding))
        {
            NavigationManager.NavigateTo(poddindexfreelocation, false, false);
        }

        NavigationManager.LocationChanged += LocationChanged;
    }

    private async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        // IsOverviewPage is true when Paths() yields any segment and Path() is not "/s".
        if (IsOverviewPage)
        {
            return;
        }

        await Task.CompletedTask;
    }
}
