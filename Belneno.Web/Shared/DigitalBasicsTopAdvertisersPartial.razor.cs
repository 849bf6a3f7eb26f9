using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

[Authorize]
public partial class DigitalBasicsTopAdvertisersPartial
{
    [Parameter]
    public bool IsLoading { get; set; }

    [Parameter]
    public PlatformBasicsVM Model { get; set; } = new PlatformBasicsVM();

    private HorizontalBarChart<long> topAdHorizontalBarChart;

    private PlatformBasicsVM renderedModel;

    private bool renderedIsLoading;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender || !ReferenceEquals(renderedModel, Model) || renderedIsLoading != IsLoading)
        {
            renderedModel = Model;
            renderedIsLoading = IsLoading;
            // Data is pushed after a render, because the chart reference exists only
            // then; it is pushed again whenever the model or the loading state changes.
            if (!IsChartCardHidden)
            {
                await topAdHorizontalBarChart.RebuildLabelsDatasets(Model.AdvertiserHBarChart.Labels, Model.AdvertiserHBarChart.Datasets);
            }
        }
    }

    private bool IsChartCardHidden
    {
        // Unlike the reach panel, this reads the model without a null check.
        get { return !IsLoading && !Model.AnyAdvertiserChartData; }
    }
}
