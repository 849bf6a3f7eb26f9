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

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Data is pushed once, after the first render, because the chart reference exists only
            // then; later model changes are not redrawn here.
            if (!IsChartCardHidden)
            {
                await topAdHorizontalBarChart.AddLabelsDatasetsAndUpdate(Model.AdvertiserHBarChart.Labels, Model.AdvertiserHBarChart.Datasets);
            }
        }
    }

    private bool IsChartCardHidden
    {
        // Unlike the reach panel, this reads the model without a null check.
        get { return !IsLoading && !Model.AnyAdvertiserChartData; }
    }
}
