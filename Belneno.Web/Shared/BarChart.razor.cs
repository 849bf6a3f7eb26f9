/*
 * Bar chart component whose markup is only a canvas carrying ElementId and the base classes and
 * styles. BuildOptions turns the parameters into chart options through the options builder
 * supplied by ChartComponentBase. The hover, legend and tick-format values are translated by
 * ChartOptionsProvider before they reach the builder.
 */
using Microsoft.AspNetCore.Components;
using Belneno.Web.Models.Charts;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared;

[Authorize]
public class BarChart<TItem> : ChartComponentBase<BarChartConfig<TItem>, BarChartDataset<TItem>, TItem, BarChartOptions>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "canvas");
        builder.AddAttribute(1, "id", ElementId);
        builder.AddAttribute(2, "class", ClassNames);
        builder.AddAttribute(3, "style", StyleNames);
        builder.CloseElement();
    }


    [Parameter]
    public Hover Hover { get; set; }

    [Parameter]
    public Legend Legend { get; set; }

    /// <summary>
    /// The nullable axis settings are passed to the builder as they are, so a null here reaches the
    /// builder as null rather than being forced to false or zero.
    /// </summary>
    [Parameter]
    public bool? XBeginAtZero { get; set; }

    [Parameter]
    public bool? YBeginAtZero { get; set; }

    [Parameter]
    public int? XMin { get; set; }

    [Parameter]
    public int? YMin { get; set; }

    [Parameter]
    public int? XMax { get; set; }

    [Parameter]
    public int? YMax { get; set; }

    [Parameter]
    public TickFormat XTickFormat { get; set; }

    [Parameter]
    public TickFormat YTickFormat { get; set; }

    /// <summary>
    /// Grid lines default to shown, ShowTooltips defaults to false and AspectRatio defaults to 2.
    /// </summary>
    [Parameter]
    public bool YGridLine { get; set; } = true;

    [Parameter]
    public bool XGridLine { get; set; } = true;

    [Parameter]
    public float? YStepSize { get; set; }

    [Parameter]
    public bool ShowTooltips { get; set; }
    [Parameter]
    public double AspectRatio { get; set; } = 2;
    protected override void BuildOptions(IChartOptionsBuilder<BarChartOptions> optionsBuilder)
    {
        optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
        optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
        optionsBuilder.SetAxesBeginAtZero(XBeginAtZero, YBeginAtZero);
        optionsBuilder.SetAxesMinMax(XMin, XMax, YMin, YMax);
        optionsBuilder.SetAxesTickFormat(ChartOptionsProvider.GetTickFormat(XTickFormat), ChartOptionsProvider.GetTickFormat(YTickFormat));
        optionsBuilder.SetXAxesGridLine(XGridLine);
        optionsBuilder.SetYAxesGridLine(YGridLine);
        optionsBuilder.SetYAxesStepSize(YStepSize);
        optionsBuilder.SetTooltips(ShowTooltips);
        optionsBuilder.SetAspectRatio(AspectRatio);

        // The base implementation runs after every setter above, so anything it writes to the same
        // builder is applied last.
        base.BuildOptions(optionsBuilder);
    }
}
