using Belneno.Shared.Models.Radio.Requests;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// A publicist's page: its reach and streams over the chosen weeks, and its podcasts in them.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(PodOverviewLayout))]
[Route("/poddindex/network/{Id:guid}")]
public partial class Network : PageComponent, IDisposable
{
    [Inject]
    public IPodService PodService { get; set; } = default!;

    [Parameter]
    public Guid Id { get; set; }

    private bool isLoading = true;
    private PodNetworkVM model = new();
    private FilterRadio filter = new();

    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        var podPeriod = await PodService.GetCurrentPodPeriod();
        filter.FromWeek = podPeriod?.Week;
        filter.FromYear = podPeriod?.Year;
        await LoadData();
        isLoading = false;
    }

    /// <summary>
    /// Another publicist's page reuses this component: reload for its Id.
    /// </summary>
    protected async void LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (!NavigationManager.PathAtEquals(1, "network")) return;
        isLoading = true;
        StateHasChanged();
        await LoadData();
        isLoading = false;
        StateHasChanged();
    }

    private async Task LoadData()
    {
        var query = new PodFilterQuery().ToApiModel();
        query.NetworkId = Id;
        query.FromWeek = filter.FromWeek;
        query.FromYear = filter.FromYear;
        query.ToWeek = filter.ToWeek;
        query.ToYear = filter.ToYear;

        if (IsDebugging)
        {
            model = await PodService.GetPodNetworkVM(query) ?? new();
            return;
        }

        try
        {
            model = await PodService.GetPodNetworkVM(query) ?? new();
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
    }

    private async Task Filter()
    {
        isLoading = true;
        await LoadData();
        isLoading = false;
    }

    private async Task ResetFilter()
    {
        filter = new FilterRadio();
        await Filter();
    }

    private async Task Export(bool isFiltered)
    {
        try
        {
            var file = await PodService.Export(isFiltered, new PodFilterQuery
            {
                Networkid = Id.ToString(),
                Week = filter.FromWeek?.ToString(),
                Year = filter.FromYear?.ToString()
            });
            if (file is not null)
            {
                await DownloadFile(file);
            }
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }
}
