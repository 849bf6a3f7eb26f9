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

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The chart reference exists only after the first render, and only when the card is
        // rendered visible; data is pushed once, so later Model changes are not redrawn.
        if (firstRender && !IsChartCardHidden)
        {
            await topAdHorizontalBarChart!.AddLabelsDatasetsAndUpdate(Model.AdvertiserHBarChart.Labels,
                Model.AdvertiserHBarChart.Datasets);
        }
    }

    /// <summary>
    /// Unlike the reach partial, a null Model throws here rather than keeping the card shown.
    /// </summary>
    private bool IsChartCardHidden => !IsLoading && !Model.AnyAdvertiserChartData;
}
