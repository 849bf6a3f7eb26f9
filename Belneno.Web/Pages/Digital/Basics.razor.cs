/*
 * Blazor page showing the basic figures and graphs of one digital medium under three route
 * variants. The request it sends always starts with a weekly time range, both on first load and
 * after each later navigation. A LocationChanged subscription made at initialisation rebuilds the
 * request and reloads the model, and Dispose removes it. Time cards change the request time and
 * redraw the graphs in place. When IsDebugging is set, exceptions are not caught and reach the
 * caller.
 */
using Belneno.Shared.Extensions;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages.Digital;

[Authorize]
[Layout(typeof(Shared.OverviewLayout))]
[Route("/{BasePlatform}/{BaseName}/mobile-app/{MediaName}/basics")]
[Route("/{BasePlatform}/{BaseName}/mobile/{MediaName}/basics")]
[Route("/{BasePlatform}/{BaseName}/desktop/{MediaName}/basics")]
public partial class Basics : PageComponent, IDisposable
{
    [Inject]
    public ICommonService CommonService { get; set; }
    [Inject]
    public IChartService ChartService { get; set; }

    [Parameter]
    public string BasePlatform { get; set; }
    [Parameter]
    public string BaseName { get; set; }
    [Parameter]
    public string MediaName { get; set; }

    private bool isLoading = true;
    private PlatformBasicsVM model = new PlatformBasicsVM();
    private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

    protected override void OnInitialized()
    {
        // Without this subscription, navigating to another medium would leave the old model on
        // screen; Dispose removes the handler again.
        NavigationManager.LocationChanged += LocationChanged;
        base.OnInitialized();

    }
    protected async override Task OnInitializedAsync()
    {
        InitBodyRequest();

        await LoadData();

        isLoading = false;
    }

    /// <summary>
    /// Declared async void because it is an event handler, so no caller awaits it or sees its
    /// exceptions.
    /// </summary>
    protected async void LocationChanged(object sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e)
    {
        // Skips the reload unless PathAtContains finds one of the three medium kind segments used
        // by the routes at index 2.
        if (!NavigationManager.PathAtContains(2, "mobile", "mobile-app", "desktop"))
            return;

        isLoading = true;

        // This handler runs outside the normal render cycle, so an explicit render is needed to
        // show the loading state.
        StateHasChanged();

        InitBodyRequest();
        await LoadData();

        isLoading = false;

        StateHasChanged();
    }

    private async Task LoadData()
    {
        if (IsDebugging)
        {
            model = await CommonService.GetDigitalBasicsBody<PlatformBasicsVM>(bodyRequest);
            return;
        }

        try
        {
            model = await CommonService.GetDigitalBasicsBody<PlatformBasicsVM>(bodyRequest);
        }
        catch (Exception x)
        {
            await Layout.AddErrorMessage(x);
        }
    }

    private async Task ToggleMediaDataDaily(UpdateTimeCard card)
    {
        Layout.SetLoading(true);
        // The card's time stays in bodyRequest until InitBodyRequest resets it to weekly on the
        // next navigation.
        bodyRequest.Time = card.Time;

        if (IsDebugging)
        {
            await CommonService.UpdateDigitalBasicsGraphs(bodyRequest, model, card);

            Layout.SetLoading(false);
            return;
        }

        try
        {
            await CommonService.UpdateDigitalBasicsGraphs(bodyRequest, model, card);
        }
        catch (Exception x)
        {
            await Layout.AddErrorMessage(x);
        }

        Layout.SetLoading(false);
    }


    private void InitBodyRequest()
    {
        bodyRequest = CreatePageBodyRequest();
        // Each fresh request uses the weekly range, so any time chosen earlier through a card is
        // dropped.
        bodyRequest.Time = "weekly";
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }
}
