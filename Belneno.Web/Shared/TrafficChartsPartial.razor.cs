/*
 * Renders three traffic cards (page views, unique browsers, visits), each holding a header, an
 * info popup and a line chart built by one shared helper. The calls run in a fixed order:
 * OnInitialized builds the shared chart options, BuildRenderTree passes them to each chart and
 * captures each chart instance into a field, and OnAfterRenderAsync then pushes labels and
 * datasets from Model into those instances. Model must be non-null whenever the component renders.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.Charts;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

///<summary>Traffic charts with data visits, unique browsers/users and page views</summary>
[Authorize]
public class TrafficChartsPartial : ComponentBase
{
    #region Private properties
    //References
    LineChart<int> pageChart;
    /// <summary>
    /// Each of these fields is set by the reference-capture callback given to BuildChartCard during
    /// render and read in OnAfterRenderAsync; until the first render they are null.
    /// </summary>
    LineChart<int> uniqueChart;
    LineChart<int> visitChart;

    //Properties
    ChartOptions chartOptions;
    #endregion

    #region Public properties
    /// <summary>Traffic ViewModel</summary>
    [Parameter] public TrafficVM Model { get; set; }
    /// <summary>ViewModel is loading</summary>
    [Parameter] public bool IsLoading { get; set; }

    #endregion

    #region Rendering
    /// <summary>Renders one card per chart, hidden when the chart has no datapoints</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The Hidden flag is the negated datapoint check, so a card without data is still
        // rendered, and its chart reference captured, but hidden.
        BuildChartCard(builder, 0,
            "\r\n        SIDVISNINGAR\r\n        ",
            "<p>\r\n                        Sidvisningar = det totala antalet visade sidor under perioden, baserat på antal gånger som en sida laddas (eller laddas om) i en webbläsare.<br>\r\n                        % = procentuell utveckling mot föregående vecka.\r\n                    </p>",
            !Model.AnyPageViewsChartDatapoints,
            chart => pageChart = chart);
        // Sequence numbers 0 to 4 at this level stay distinct and fixed so the renderer can diff
        // the three cards and the whitespace between them.
        builder.AddMarkupContent(1, "\r\n\r\n");
        BuildChartCard(builder, 2,
            "\r\n        UNIKA WEBBLÄSARE\r\n        ",
            "<p>\r\n                        Unika webbläsare = motsvarande besökare/användare på sajten.<br>\r\n                        % = procentuell utveckling mot föregående vecka.\r\n                    </p>",
            !Model.AnyUniqueBrowsersChartDatapoints,
            chart => uniqueChart = chart);
        builder.AddMarkupContent(3, "\r\n\r\n");
        BuildChartCard(builder, 4,
            "\r\n        BESÖK\r\n        ",
            "<p>\r\n                        Unika webbläsare = motsvarande besökare/användare på sajten.<br>\r\n                        % = procentuell utveckling mot föregående vecka.<br>\r\n                        B/U = Besök per unik användare/webbläsare (motsvarende Sessioner per användare i Google Analytics).<br>\r\n                        S/B = Sidor per besök (motsvarande Sidor per Session i Google Analytics) som en användare gör.\r\n                    </p>",
            !Model.AnyVisitsChartDatapoints,
            chart => visitChart = chart);
    }

    /// <summary>Renders a card with header, info text and a line chart</summary>
    private void BuildChartCard(RenderTreeBuilder builder, int sequence, string title, string info, bool hidden, Action<LineChart<int>> setReference)
    {
        // OpenRegion gives each card its own sequence-number scope, so numbers 0 to 32 are reused
        // across all three calls without clashing with the caller's 0, 2 and 4.
        builder.OpenRegion(sequence);
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "mt-5 mr-3 mb-5 ml-3");
        builder.AddAttribute(4, "Hidden", hidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(6);
            card.AddAttribute(7, "Class", "mb-3 d-flex justify-content-between");
            card.AddAttribute(8, "ChildContent", (RenderFragment)(header =>
            {
                // title and info are inserted as raw markup rather than escaped text.
                header.AddMarkupContent(9, title);
                header.OpenElement(10, "div");
                header.AddAttribute(11, "class", "header--right");
                header.OpenComponent<Info>(12);
                header.AddAttribute(13, "TextTemplate", (RenderFragment)(text => text.AddMarkupContent(14, info)));
                header.CloseComponent();
                header.CloseElement();
            }));
            card.CloseComponent();
            card.AddMarkupContent(15, "\r\n    ");
            card.OpenComponent<CardBody>(16);
            card.AddAttribute(17, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(18, "div");
                body.AddAttribute(19, "class", "card--large-row");
                body.OpenElement(20, "div");
                body.AddAttribute(21, "class", "chart--container width-100");
                body.OpenComponent<LineChart<int>>(22);
                body.AddAttribute(23, "YTickFormat", TickFormat.Units);
                body.AddAttribute(24, "YBeginAtZero", (bool?)true);
                body.AddAttribute(25, "YMaxTicksLimit", (int?)3);
                body.AddAttribute(26, "XBeginAtZero", (bool?)true);
                body.AddAttribute(27, "XGridLine", false);
                body.AddAttribute(28, "AspectRatio", 5d);
                body.AddAttribute(29, "Hover", Hover.Single);
                body.AddAttribute(30, "ShowTooltips", true);
                // Already set by OnInitialized, which runs before the first BuildRenderTree.
                body.AddAttribute(31, "ChartOptions", chartOptions);
                // The capture hands over the rendered LineChart as an object; the cast and the
                // caller's setter route it to pageChart, uniqueChart or visitChart.
                body.AddComponentReferenceCapture(32, reference => setReference((LineChart<int>)reference));
                body.CloseComponent();
                body.CloseElement();
                body.CloseElement();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
    #endregion

    #region LifeCycle methods
    /// <summary>Processes and initializes all necessary properties </summary>
    protected override void OnInitialized()
    {
        // The JavaScript is passed as source strings that call page-level functions getWeek and
        // toFormattedAsThousands. The X tick callback turns each date label into year, 'v' and
        // week, but returns an empty string unless index % 5 is 0, so indices 0, 5 and 10 are
        // labelled and 1 to 4 are blank. The tooltip title joins the first dataset's label with
        // the formatted value; the label line returns an empty string for dates that do not parse.
        chartOptions = new ChartOptions()
        {
            Scales = new Scales()
            {
                XAxes = new () //NOTE: JS hack to diplay Year, week (v) to every fifth year/week
                {
                    new () { Tick = new TickOpt { Callback = "function(value, index, values) {const date = new Date(value);const year = date.getFullYear();const week = getWeek(date);const formatted = `${year}v${week}`;return (index % 5)? '': formatted;}" } }
                }
            },
            Tooltips = new Tooltips
            {
                IsCustom = true,
                TooltipCallbacks = new TooltipCallbackDefinition
                {
                    Title = "function(tooltipItems, all) { const val = tooltipItems[0].value || ''; const formattedVal = toFormattedAsThousands(val); return all.datasets[0].label + ' ' + formattedVal; }",
                    Label = @"function(tooltipItems, all) { const date = new Date(tooltipItems.label); if(date != 'Invalid Date') { const year = date.getFullYear(); const week = getWeek(date); const formatted = `TS ${year} vecka ${week}. Källa: Media Audit.`; return formatted; } else { return ''; } }"
                },
                DisplayColors = false,
                TitleFontSize = 18
            }
        };
    }

    /// <summary>
    /// Data is loaded only on the first render, once the chart references exist; later renders,
    /// including ones with a new Model, push no new labels or datasets into the charts.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        //Check if there is something to render before rendering
        if (firstRender)
        {
            // A chart is filled only when its model reports datapoints; otherwise its card is
            // hidden and the chart stays empty.
            if(Model.AnyPageViewsChartDatapoints)
                await pageChart.AddLabelsDatasetsAndUpdate(Model.PageViewsChart.Labels, Model.PageViewsChart.Datasets);
            if(Model.AnyUniqueBrowsersChartDatapoints)
                await uniqueChart.AddLabelsDatasetsAndUpdate(Model.UniqueBrowsersChart.Labels, Model.UniqueBrowsersChart.Datasets);
            if(Model.AnyVisitsChartDatapoints)
                await visitChart.AddLabelsDatasetsAndUpdate(Model.VisitsChart.Labels, Model.VisitsChart.Datasets);
        }
    }
    #endregion
}
