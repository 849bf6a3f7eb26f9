/*
 * Renders a line chart with time axes as one canvas element. Besides the usual hover, legend, zero
 * baselines, bounds, tick formats, grid lines, Y step, tooltips and aspect ratio, it takes a Time
 * setting and a time step for each axis. BuildOptions converts the Time settings through
 * ChartOptionsProvider, passes every value to the options builder in a fixed order, and calls the
 * base implementation last.
 */
using Belneno.Web.Models.Charts;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class TimeLineChart<TItem> : ChartComponentBase<TimeLineChartConfig<TItem>, LineChartDataset<TItem>, TItem, ChartOptions>
    {
        /// <summary>
        /// Sequence numbers 0 to 3 are constant literals so the renderer can diff the canvas across
        /// renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "canvas");
            builder.AddAttribute(1, "id", ElementId);
            builder.AddAttribute(2, "class", ClassNames);
            builder.AddAttribute(3, "style", StyleNames);
            builder.CloseElement();
        }

        [Parameter] public bool YGridLine { get; set; } = true;
        [Parameter] public bool XGridLine { get; set; } = true;
        [Parameter] public double AspectRatio { get; set; } = 2;
        [Parameter] public Enums.Hover Hover { get; set; }
        [Parameter] public Enums.Legend Legend { get; set; }
        /// <summary>
        /// Each axis accepts its own Time value; an unset one keeps the enum's zero value and is
        /// still converted.
        /// </summary>
        [Parameter] public Enums.Time XTime { get; set; }
        [Parameter] public Enums.Time YTime { get; set; }
        /// <summary>
        /// Steps stay null unless set and reach the builder as null.
        /// </summary>
        [Parameter] public float? XTimeStep { get; set; }
        [Parameter] public float? YTimeStep { get; set; }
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
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            // Each axis's Time value goes through GetAxesTime separately, X first and Y second.
            optionsBuilder.SetAxesTime(ChartOptionsProvider.GetAxesTime(XTime), ChartOptionsProvider.GetAxesTime(YTime));
            optionsBuilder.SetAxesTimeStep(XTimeStep, YTimeStep);
            optionsBuilder.SetAxesBeginAtZero(XBeginAtZero, YBeginAtZero);
            // Grouped per axis as X min, X max, Y min, Y max.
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
