/*
 * Renders a large card with a reach line chart and a source-and-reach table, building the render
 * tree by hand. The parameters Chart, Table and IsLoading drive the output through the computed
 * flags at the bottom: the chart renders only when Chart has datapoints, and the whole card is
 * hidden when nothing is loading and there is neither chart data nor table rows. During rendering
 * the chart component's reference is captured into a field. OnAfterRenderAsync then uses that
 * reference to push labels and datasets into the chart, because the reference exists only after
 * the render batch is applied.
 */
using System.Linq;
using System.Threading.Tasks;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Component that shows the reach card; access requires an authorized user.
/// </summary>
[Authorize]
public class PrintReachPartial : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture inside the chart branch; it stays null while that branch
        /// has never rendered.
        /// </summary>
        private TimeLineChart<ChartTimeLineData<long>> lineChart;

        /// <summary>
        /// The chart instance that already received data. If the chart is recreated, lineChart
        /// points to a new instance, the comparison fails and the new instance gets data again.
        /// </summary>
        private TimeLineChart<ChartTimeLineData<long>> pushedLineChart;

        /// <summary>
        /// A null Chart, or null or empty Datapoints, counts as no chart data and suppresses the
        /// chart branch.
        /// </summary>
        [Parameter]
        public LineChartData<ChartTimeLineData<long>> Chart { get; set; }

        /// <summary>
        /// Table must be set before rendering because Rows is read without a null check on Table.
        /// Null or empty Rows counts as having no rows.
        /// </summary>
        [Parameter]
        public ReachTable Table { get; set; }

        /// <summary>
        /// While true, the card is never hidden, even when there is no data yet.
        /// </summary>
        [Parameter]
        public bool IsLoading { get; set; }

        /// <summary>
        /// Sequence numbers are literal constants so the renderer's diff can match frames across
        /// renders. Computing or reusing them would make updates replace content instead of
        /// patching it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Size", Size.Large);
            builder.AddAttribute(2, "Background", Background.Light);
            builder.AddAttribute(3, "Class", "mt-5 mr-3 mb-5 ml-3");
            builder.AddAttribute(4, "Hidden", isReachCardHidden);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(6);
                card.AddAttribute(7, "Class", "mb-3 d-flex justify-content-between");
                card.AddAttribute(8, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(9, "<div class=\"header--left\">\r\n            Räckvidd\r\n        </div>\r\n        ");
                    header.OpenElement(10, "div");
                    header.AddAttribute(11, "class", "header--right");
                    header.OpenComponent<Info>(12);
                    header.AddAttribute(13, "Class", "ml-3");
                    header.CloseComponent();
                    header.CloseElement();
                }));
                card.CloseComponent();
                card.AddMarkupContent(14, "\r\n    ");

                card.OpenComponent<CardBody>(15);
                card.AddAttribute(16, "ChildContent", (RenderFragment)(body =>
                {
                    // The chart is only created when there are datapoints, so lineChart can stay
                    // null for this component's whole life.
                    if (anyReachChartDatapoints)
                    {
                        body.AddMarkupContent(17, "<div class=\"card--large-row mb-3\"><span class=\"info-text text-center\">Klicka på färgrutorna nedan för att tända och släcka linjer i diagrammet</span></div>\r\n            ");
                        body.OpenElement(18, "div");
                        body.AddAttribute(19, "class", "card--large-row");
                        body.OpenElement(20, "div");
                        body.AddAttribute(21, "class", "chart--container width-100");
                        body.OpenComponent<TimeLineChart<ChartTimeLineData<long>>>(22);
                        body.AddAttribute(23, "XTime", Time.Year);
                        body.AddAttribute(24, "YBeginAtZero", (bool?)true);
                        body.AddAttribute(25, "YTickFormat", TickFormat.Thousands);
                        body.AddAttribute(26, "XGridLine", false);
                        body.AddAttribute(27, "AspectRatio", 3.5);
                        body.AddAttribute(28, "Hover", Hover.Single);
                        body.AddAttribute(29, "Legend", Legend.Top);
                        body.AddAttribute(30, "ShowTooltips", true);
                        // The captured reference is assigned after this render is applied, which
                        // is why data is pushed from OnAfterRenderAsync rather than here.
                        body.AddComponentReferenceCapture(31, component => lineChart = (TimeLineChart<ChartTimeLineData<long>>)component);
                        body.CloseComponent();
                        body.CloseElement();
                        body.CloseElement();
                    }

                    body.OpenElement(32, "div");
                    // The top border and spacing separate the table from a chart above it and are
                    // dropped when no chart renders.
                    body.AddAttribute(33, "class", anyReachChartDatapoints
                        ? "card--large-row layout-table mt-45 pt-45 border-top divider-light"
                        : "card--large-row layout-table");
                    body.OpenElement(34, "div");
                    body.AddAttribute(35, "class", "scroll");
                    body.OpenComponent<Table<ReachTableRow>>(36);
                    body.AddAttribute(37, "Items", Table.Rows);
                    body.AddAttribute(38, "HeadContent", (RenderFragment)(head =>
                    {
                        head.OpenComponent<TableHead<ReachTableRow>>(39);
                        head.AddAttribute(40, "Title", "Källa");
                        head.AddAttribute(41, "Field", "Source");
                        head.CloseComponent();
                        head.AddMarkupContent(42, "\r\n                        ");
                        head.OpenComponent<TableHead<ReachTableRow>>(43);
                        head.AddAttribute(44, "Title", "Räckvidd");
                        head.AddAttribute(45, "Field", "Reach");
                        head.AddAttribute(46, "Align", Align.Right);
                        head.CloseComponent();
                    }));
                    // Each row gets two cells: the item's Source, and its FormattedFullReach
                    // aligned right under the Reach header.
                    body.AddAttribute(47, "RowTemplate", (RenderFragment<ReachTableRow>)(item => row =>
                    {
                        row.OpenComponent<TableData>(48);
                        row.AddAttribute(49, "ChildContent", (RenderFragment)(cell => cell.AddContent(50, item.Source)));
                        row.CloseComponent();
                        row.AddMarkupContent(51, "\r\n                        ");
                        row.OpenComponent<TableData>(52);
                        row.AddAttribute(53, "Align", Align.Right);
                        row.AddAttribute(54, "ChildContent", (RenderFragment)(cell => cell.AddContent(55, item.FormattedFullReach)));
                        row.CloseComponent();
                    }));
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                }));
                card.CloseComponent();
                card.AddMarkupContent(56, "\r\n    ");

                card.OpenComponent<CardFooter>(57);
                card.AddAttribute(58, "ChildContent", (RenderFragment)(footer =>
                {
                    // The extra first source note appears only when this path check on the current
                    // navigation location passes.
                    if (NavigationManager.PathAtEquals(4, new[] { "infographics" }))
                    {
                        footer.AddMarkupContent(59, "<span class=\"source\">Digital: genomsnittlig vecka</span>");
                    }
                    footer.AddMarkupContent(60, "<span class=\"source\">Dagspress: per utg/dag</span>\r\n        ");
                    footer.AddMarkupContent(61, "<span class=\"source\">Tidsskrifter: genomsnittlig vecka</span>\r\n        ");
                    footer.AddMarkupContent(62, "<span class=\"source\">T.o.m. 2016 - vardag. Fr.o.m. 2017 - per utgivningsdag.</span>");
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Data is pushed once per rendered chart instance, and only when the chart branch rendered;
            // otherwise lineChart was never captured and stays null. Later Chart changes are not
            // pushed here.
            if (!isReachCardHidden && anyReachChartDatapoints && lineChart != null && !ReferenceEquals(pushedLineChart, lineChart))
            {
                // Recorded before the await, so a render that finishes while the push is still
                // running does not push the same data a second time.
                pushedLineChart = lineChart;
                // Chart is non-null here because anyReachChartDatapoints being true requires Chart
                // and its Datapoints to exist.
                await lineChart.AddLabelsDatasetsAndUpdate(Chart.Labels, Chart.Datasets);
            }
        }

        /// <summary>
        /// Example: with IsLoading false, no chart datapoints and empty Rows, the table flag is
        /// true and the card is hidden. With IsLoading true, the card shows even without data.
        /// </summary>
        private bool isReachCardHidden => !IsLoading && !anyReachChartDatapoints && isReachTableCardHidden;

        /// <summary>
        /// False while loading, and otherwise true only when there are no table rows.
        /// </summary>
        private bool isReachTableCardHidden => !IsLoading && !anyReachTableRows;

        /// <summary>
        /// Yields false instead of throwing when Chart or Datapoints is null.
        /// </summary>
        private bool anyReachChartDatapoints => Chart?.Datapoints?.Any() ?? false;

        private bool anyReachTableRows => Table.Rows?.Any() ?? false;

        private bool anyReachTablePageViews => Table.Rows?.Any(x => x.PageViews.HasValue) ?? false;

        /// <summary>
        /// Used only by the footer's path check.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }
    }
