/*
 * Renders one card with a title header and a reach line chart, then fills the chart from the card
 * item's data after rendering. BuildRenderTree wraps RenderCardContent, which wraps
 * RenderReachChart. The chart instance is captured into a field during rendering, and
 * OnAfterRenderAsync uses it to push labels and datasets once, guarded by a flag.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class PodChartCardPartial : ComponentBase
{
    /// <summary>
    /// Assigned by the reference capture when the chart renders, so it can only be used after a
    /// render. This is why filling happens in OnAfterRenderAsync.
    /// </summary>
    private LineChart<long> reachLineChart;
    private bool reachChartFilled;

    [Parameter]
    public ReachChartCard CardItem { get; set; }
    [Parameter]
    public bool IsLoading { get; set; }
    [Parameter]
    public string CardClasses { get; set; } = "max-width-50";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", CardClasses);
        builder.AddAttribute(4, "Hidden", isReachCardHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderCardContent);
        builder.CloseComponent();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(0);
        builder.AddAttribute(1, "Class", "mb-3");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(header => header.AddContent(0, CardItem.Title)));
        builder.CloseComponent();

        // Sequence numbers continue from the header's 0–2 because both components sit in the same
        // fragment, where the numbers must be distinct for diffing.
        builder.OpenComponent<CardBody>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderReachChart);
        builder.CloseComponent();
    }

    private void RenderReachChart(RenderTreeBuilder builder)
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
        // The capture callback receives the component as object, so it is cast to the chart type
        // before being stored.
        builder.AddComponentReferenceCapture(11, chart => reachLineChart = (LineChart<long>)chart);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The chart is filled once, on the first render after loading finishes, so data that
        // arrives after the first render is still pushed to it. A card hidden at first render is
        // still rendered, so its chart reference is captured.
        if (!reachChartFilled && !IsLoading && !isReachCardHidden)
        {
            // Set before the await so that a render triggered during the chart update does not
            // start a second fill.
            reachChartFilled = true;
            await reachLineChart.AddLabelsDatasetsAndUpdate(CardItem.ReachChart.Labels, CardItem.ReachChart.Datasets);
        }
    }

    /// <summary>
    /// False while IsLoading is true, so the card shows during loading. For example, IsLoading
    /// false with no datapoints gives true, and the chart is then left unfilled.
    /// </summary>
    bool isReachCardHidden { get => !IsLoading && !CardItem.AnyReachChartDatapoints; }
}
