/*
 * Renders a line chart as one canvas element and turns its component parameters into chart
 * options. BuildOptions first passes a whole caller-supplied ChartOptions object to the builder.
 * It then applies hover, legend, tick limits, zero baselines, bounds, tick formats, grid lines, Y
 * step, tooltips and aspect ratio one setter at a time, converting enums through
 * ChartOptionsProvider. Finally it calls the base implementation.
 */
using Belneno.Web.Models.Charts;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class LineChart<TItem> : ChartComponentBase<LineChartConfig<TItem>, LineChartDataset<TItem>, TItem, ChartOptions>
    {
        /// <summary>
        /// The attribute sequence numbers 0 to 3 are constant literals so the renderer can match
        /// the canvas across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "canvas");
            builder.AddAttribute(1, "id", ElementId);
            builder.AddAttribute(2, "class", ClassNames);
            builder.AddAttribute(3, "style", StyleNames);
            builder.CloseElement();
        }

        /// <summary>
        /// Null unless the caller sets it; it is handed to the builder as is.
        /// </summary>
        [Parameter] public ChartOptions ChartOptions { get; set; }
        [Parameter] public bool YGridLine { get; set; } = true;
        [Parameter] public bool XGridLine { get; set; } = true;
        [Parameter] public double AspectRatio { get; set; } = 2;
        [Parameter] public Enums.Hover Hover { get; set; }
        [Parameter] public Enums.Legend Legend { get; set; }
        [Parameter] public int? XMaxTicksLimit { get; set; }
        [Parameter] public int? YMaxTicksLimit { get; set; }
        [Parameter] public bool? XBeginAtZero { get; set; }
        [Parameter] public bool? YBeginAtZero { get; set; }
        [Parameter] public int? XMin { get; set; }
        [Parameter] public int? YMin { get; set; }
        [Parameter] public int? XMax { get; set; }
        [Parameter] public int? YMax { get; set; }
        [Parameter] public Enums.TickFormat XTickFormat { get; set; }
        [Parameter] public Enums.TickFormat YTickFormat { get; set; }
        [Parameter] public float? YStepSize { get; set; }
        [Parameter] public bool ShowTooltips { get; set; } = false;

        protected override void BuildOptions(IChartOptionsBuilder<ChartOptions> optionsBuilder)
        {
            // Runs before every individual setter, so each later setter is applied after this
            // whole object and after any value it carries for the same setting.
            optionsBuilder.SetOptions(ChartOptions);
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            optionsBuilder.SetAxesMaxTicksLimit(XMaxTicksLimit, YMaxTicksLimit);
            optionsBuilder.SetAxesBeginAtZero(XBeginAtZero, YBeginAtZero);
            // Grouped per axis as X min, X max, Y min, Y max, not in declaration order.
            optionsBuilder.SetAxesMinMax(XMin, XMax, YMin, YMax);
            optionsBuilder.SetAxesTickFormat(ChartOptionsProvider.GetTickFormat(XTickFormat), ChartOptionsProvider.GetTickFormat(YTickFormat));
            optionsBuilder.SetXAxesGridLine(XGridLine);
            optionsBuilder.SetYAxesGridLine(YGridLine);
            optionsBuilder.SetYAxesStepSize(YStepSize);
            optionsBuilder.SetTooltips(ShowTooltips);
            optionsBuilder.SetAspectRatio(AspectRatio);

            base.BuildOptions(optionsBuilder);
        }
    }
}
