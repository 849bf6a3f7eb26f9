/*
 * Renders two cards, reach and starts/downloads, each with a titled header, an info popup holding
 * the title and description, a line chart and a source footer, then fills both charts after
 * rendering. BuildRenderTree calls the shared RenderChartCard twice with different texts, hidden
 * flags, source readers and capture callbacks. RenderLineChart builds the chart and hands its
 * instance back through the callback into the matching field. OnAfterRenderAsync uses those fields
 * to push the model's labels and datasets once, after loading has finished.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class PodChartPartial : ComponentBase
{
    private LineChart<long> reachLineChart;
    private LineChart<long> streamLineChart;
    /// <summary>
    /// Set once loading is over, whether or not either chart was filled, so a card hidden at that
    /// moment is never filled later.
    /// </summary>
    private bool chartsFilled;

    [Parameter]
    public PodChartVM Model { get; set; }
    [Parameter]
    public bool IsLoading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each region gets its own sequence-number scope, so both calls to RenderChartCard can
        // reuse the same numbers without colliding in the diff.
        builder.OpenRegion(0);
        RenderChartCard(
            builder,
            "Teknisk Medieräckvidd",
            "Teknisk medieräckvidd som baseras på antalet unika spelare och är en veckoräckvidd på alla poddar som är med på Poddindex. Exempel på spelare är en webbläsare, en app, eller annan enhet för uppspelning av ljud. Podcastkonsumtion sker på en mängd plattformar och metoden för att identifiera unikitet kan anpassas beroende på plattform.",
            isReachCardHidden,
            () => Model.ReachChartSource,
            chart => reachLineChart = chart);
        builder.CloseRegion();

        builder.OpenRegion(1);
        RenderChartCard(
            builder,
            "Starter/Nedladdningar",
            "Starter/Nedladdningar baseras på antalet starter/nedladdningar, och visar antal lyssningar per vecka. Värdet för lyssningar är högre än räckvidden pga. att samma unika spelare kan starta samma avsnitt flera gånger eller lyssna på flera avsnitt under en given period.",
            isStreamCardHidden,
            () => Model.StreamChartSource,
            chart => streamLineChart = chart);
        builder.CloseRegion();
    }

    /// <summary>
    /// Static, so every per-card value comes in as an argument. Source is a delegate, so Model is
    /// read only when the footer renders. captureChart decides which field receives the chart
    /// instance.
    /// </summary>
    private static void RenderChartCard(RenderTreeBuilder builder, string title, string description, bool hidden, Func<string> source, Action<LineChart<long>> captureChart)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "max-width-50");
        builder.AddAttribute(4, "Hidden", hidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CardHeader>(0);
            content.AddAttribute(1, "Class", "d-flex justify-content-between");
            content.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
            {
                // The visible header appends /v to the title, while the info popup below shows the
                // bare title.
                header.AddMarkupContent(0, $"<div class=\"header--left\">{title}/v</div>");
                header.OpenElement(1, "div");
                header.AddAttribute(2, "class", "header--right");
                header.OpenComponent<Info>(3);
                header.AddAttribute(4, "Class", "ml-3");
                header.AddAttribute(5, "TextTemplate", (RenderFragment)(info =>
                {
                    info.AddMarkupContent(0, $"<h2>{title}</h2>");
                    info.AddMarkupContent(1, $"<p>{description}</p>");
                }));
                header.CloseComponent();
                header.CloseElement();
            }));
            content.CloseComponent();

            content.OpenComponent<CardBody>(3);
            content.AddAttribute(4, "ChildContent", (RenderFragment)(body => RenderLineChart(body, captureChart)));
            content.CloseComponent();

            content.OpenComponent<CardFooter>(5);
            content.AddAttribute(6, "Class", "text-right");
            content.AddAttribute(7, "ChildContent", (RenderFragment)(footer =>
            {
                footer.OpenElement(0, "span");
                footer.AddAttribute(1, "class", "source");
                footer.AddContent(2, source());
                footer.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void RenderLineChart(RenderTreeBuilder builder, Action<LineChart<long>> captureChart)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card--large-row mt-4");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "chart--container width-100");

        builder.OpenComponent<LineChart<long>>(4);
        builder.AddAttribute(5, "YMaxTicksLimit", (int?)7);
        builder.AddAttribute(6, "YTickFormat", TickFormat.Thousands);
        builder.AddAttribute(7, "XGridLine", false);
        builder.AddAttribute(8, "AspectRatio", 2.5);
        builder.AddAttribute(9, "Hover", Hover.Single);
        builder.AddAttribute(10, "ShowTooltips", true);
        // The capture callback receives the component as object; casting and forwarding it lets
        // one helper serve both chart fields.
        builder.AddComponentReferenceCapture(11, chart => captureChart((LineChart<long>)chart));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each chart gets data once, on the first render after loading has finished; later parameter
    /// changes do not refill it.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!chartsFilled && !IsLoading)
        {
            // Set before the awaits so that a render triggered while a chart updates does not
            // refill the charts.
            chartsFilled = true;
            if (!isReachCardHidden)
                await reachLineChart.AddLabelsDatasetsAndUpdate(Model.ReachChart.Labels, Model.ReachChart.Datasets);

            if (!isStreamCardHidden)
                await streamLineChart.AddLabelsDatasetsAndUpdate(Model.StreamChart.Labels, Model.StreamChart.Datasets);
        }
    }

    /// <summary>
    /// False while loading, so both cards show during loading. After loading, each card hides on
    /// its own when its model has no datapoints; for example, reach data present with no stream
    /// data shows only the reach card.
    /// </summary>
    bool isReachCardHidden { get => !IsLoading && !Model.AnyReachChartDatapoints; }
    bool isStreamCardHidden { get => !IsLoading && !Model.AnyStreamChartDatapoints; }
}
