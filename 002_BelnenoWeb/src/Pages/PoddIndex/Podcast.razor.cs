using Belneno.Shared.Models.Radio.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// A podcast's page: its reach and streams over the chosen weeks, and what its RSS feed tells.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(PodOverviewLayout))]
[Route("/poddindex/podcast/{Id:guid}")]
public partial class Podcast : PageComponent, IDisposable
{
    [Inject]
    public IPodService PodService { get; set; } = default!;

    [Parameter]
    public Guid Id { get; set; }

    private bool isLoading = true;
    private PodVM model = new();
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
    /// Another podcast's page reuses this component: reload for its Id.
    /// </summary>
    protected async void LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (!NavigationManager.PathAtEquals(1, "podcast")) return;
        isLoading = true;
        StateHasChanged();
        await LoadData();
        isLoading = false;
        StateHasChanged();
    }

    private async Task LoadData()
    {
        filter.Id = Id;

        if (IsDebugging)
        {
            model = await PodService.GetPodVM(filter) ?? new();
            return;
        }

        try
        {
            model = await PodService.GetPodVM(filter) ?? new();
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
            var file = await PodService.Export(isFiltered, filter);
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
