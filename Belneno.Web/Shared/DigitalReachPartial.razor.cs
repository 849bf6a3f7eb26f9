/*
 * Holds the logic for a reach card that pairs a timeline chart with a reach table. After the first
 * render, and only when the card is visible, it loads the labels and datasets from the Chart
 * parameter into the chart component. Switching daily mode records the choice in timeCard, awaits
 * the parent's callback and then rebuilds the chart.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class DigitalReachPartial : ComponentBase
    {
        private TimeLineChart<ChartTimeLineData<long>> lineChart;
        private UpdateTimeCard timeCard = new();

        [Parameter]
        public LineChartData<ChartTimeLineData<long>> Chart { get; set; }
        [Parameter]
        public ReachTable Table { get; set; }
        [Parameter]
        public bool IsLoading { get; set; }
        [Parameter]
        public EventCallback<UpdateTimeCard> OnToggleDataDaily { get; set; }

        protected override void OnInitialized()
        {
            // Tags the card as ReachTimeline, replacing the instance made by the field
            // initializer.
            timeCard = new UpdateTimeCard { Card = ChartCards.ReachTimeline };
        }

        public async Task UpdateCharts(LineChartData<ChartTimeLineData<long>> reachChart)
        {
            await lineChart.RebuildLabelsDatasets(reachChart.Labels, reachChart.Datasets);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs only on the first render; later updates come through SetMediaTimeDaily or
            // outside calls to UpdateCharts.
            if (firstRender && !isReachCardHidden)
            {
                await UpdateCharts(Chart);
            }
        }

        private async Task SetMediaTimeDaily(bool isDaily)
        {
            timeCard.IsDaily = isDaily;
            await OnToggleDataDaily.InvokeAsync(timeCard);
            // Runs after the parent's handler finishes, so it reads Chart as it is at that point.
            await UpdateCharts(Chart);
        }

        /// <summary>
        /// While loading, the card is never hidden; otherwise it hides only when there are no chart
        /// datapoints and no table rows.
        /// </summary>
        private bool isReachCardHidden
            => !IsLoading && !anyReachChartDatapoints && isReachTableCardHidden;
        private bool isReachTableCardHidden
            => !IsLoading && !anyReachTableRows;
        /// <summary>
        /// A null Chart or null Datapoints counts as having no datapoints.
        /// </summary>
        private bool anyReachChartDatapoints
            => Chart?.Datapoints?.Any() is true;
        private bool anyReachTableRows
            => Table.Rows?.Any() is true;
        private bool anyReachTablePageViews
            => Table.Rows?.Any(x => x.PageViews != null) is true;
    }
}
