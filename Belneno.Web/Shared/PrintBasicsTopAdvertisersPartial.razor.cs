using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

[Authorize]
public partial class PrintBasicsTopAdvertisersPartial
{
    [Parameter]
    public bool IsLoading { get; set; }

    [Parameter]
    public PlatformBasicsVM Model { get; set; } = new PlatformBasicsVM();

    private HorizontalBarChart<long>? topAdHorizontalBarChart;

    private PlatformBasicsVM? pushedModel;

    private HorizontalBarChart<long>? pushedChart;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The chart reference exists only after a render in which the card is visible; data is
        // pushed again whenever the Model or the chart instance changes.
        if (!IsChartCardHidden && topAdHorizontalBarChart is not null
            && (!ReferenceEquals(Model, pushedModel) || !ReferenceEquals(topAdHorizontalBarChart, pushedChart)))
        {
            pushedModel = Model;
            pushedChart = topAdHorizontalBarChart;
            await topAdHorizontalBarChart.RebuildLabelsDatasets(Model.AdvertiserHBarChart.Labels,
                Model.AdvertiserHBarChart.Datasets);
        }
    }

    /// <summary>
    /// Unlike the reach partial, a null Model throws here rather than keeping the card shown.
    /// </summary>
    private bool IsChartCardHidden => !IsLoading && !Model.AnyAdvertiserChartData;
}
