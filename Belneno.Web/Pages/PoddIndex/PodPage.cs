using Belneno.Shared.Models;
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// What the podcast and publicist pages share: the chosen weeks (from the current week on), the
/// load for the page's Id, a reload when another of the same kind opens, and the CSV export.
/// </summary>
public abstract class PodPage<TModel> : PageComponent, IDisposable where TModel : new()
{
    [Inject]
    public IPodService PodService { get; set; } = default!;

    [Parameter]
    public Guid Id { get; set; }

    protected bool isLoading = true;
    protected TModel model = new();
    protected FilterRadio filter = new();

    /// <summary>The path segment after "poddindex" that pages of this kind have.</summary>
    protected abstract string Kind { get; }

    protected abstract Task<TModel?> Fetch();

    protected abstract Task<FileResult?> ExportFile(bool isFiltered);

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
    /// Another page of the same kind reuses this component: reload for its Id.
    /// </summary>
    protected async void LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (!NavigationManager.PathAtEquals(1, Kind)) return;
        isLoading = true;
        StateHasChanged();
        await LoadData();
        isLoading = false;
        StateHasChanged();
    }

    private async Task LoadData()
    {
        if (IsDebugging)
        {
            model = await Fetch() ?? new();
            return;
        }

        try
        {
            model = await Fetch() ?? new();
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
    }

    protected async Task Filter()
    {
        isLoading = true;
        await LoadData();
        isLoading = false;
    }

    protected async Task ResetFilter()
    {
        filter = new FilterRadio();
        await Filter();
    }

    protected async Task Export(bool isFiltered)
    {
        try
        {
            var file = await ExportFile(isFiltered);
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
