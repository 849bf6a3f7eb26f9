/*
 * Drives two reach chart cards, one for media data and one for filtered data. Each card has its
 * own UpdateTimeCard, created once in OnInitialized. A daily toggle sets IsDaily, awaits the
 * parent's callback, then redraws the matching CombinedReachCharts from Model. A card is hidden
 * only when loading has finished and Model reports no doughnut datapoints.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

[Authorize]
public partial class DigitalBasicsReachChartsPartial
{
    [Parameter]
    public bool IsLoading { get; set; }

    [Parameter]
    public EventCallback<UpdateTimeCard> OnToggleDataDaily { get; set; }

    [Parameter]
    public PlatformBasicsVM Model { get; set; } = new PlatformBasicsVM();

    /// <summary>
    /// Reused on every toggle, so Card stays fixed and only IsDaily changes.
    /// </summary>
    private UpdateTimeCard mediaTimeCard;
    private UpdateTimeCard filteredTimeCard;

    private CombinedReachCharts mediaRef;
    private CombinedReachCharts filteredRef;

    protected override void OnInitialized()
    {
        mediaTimeCard = new UpdateTimeCard()
        {
            Card = ChartCards.BasicsReach
        };

        filteredTimeCard = new UpdateTimeCard()
        {
            Card = ChartCards.BasicsReachFiltered
        };
    }

    private async Task SetMediaTimeDaily(bool isDaily)
    {
        mediaTimeCard.IsDaily = isDaily;

        // Awaited first, so Model's charts are read only after the parent's handler completes.
        await OnToggleDataDaily.InvokeAsync(mediaTimeCard);

        await mediaRef.UpdateCharts(
            Model.MediaMaleDoughnutChart,
            Model.MediaFemaleDoughnutChart,
            Model.MediaAgeBarChart);
    }

    private async Task SetFilteredTimeDaily(bool isDaily)
    {
        filteredTimeCard.IsDaily = isDaily;

        await OnToggleDataDaily.InvokeAsync(filteredTimeCard);

        await filteredRef.UpdateCharts(
            Model.FilteredMaleDoughnutChart,
            Model.FilteredFemaleDoughnutChart,
            Model.FilteredAgeBarChart);
    }

    private bool IsMediaChartCardHidden
    {
        // If Model is null, null == false yields false, so the card stays shown.
        get { return !IsLoading && Model?.AnyMediaDoughnutDatapoints == false; }
    }

    private bool IsFilteredChartCardHidden
    {
        get { return !IsLoading && Model?.AnyFilteredDoughnutDatapoints == false; }
    }
}
