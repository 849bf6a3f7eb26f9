/*
 * Renders a horizontal bar chart as a single canvas element whose id, class and style come from
 * the base class. Its parameters cover hover, legend, per-axis tick limits, zero baselines,
 * min/max bounds, tick formats, grid lines, Y step size, tooltips and aspect ratio. BuildOptions
 * pushes each of these into the options builder, converting the enum ones through
 * ChartOptionsProvider, and calls the base implementation after all of them.
 */
using Belneno.Web.Models.Charts;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class HorizontalBarChart<TItem> : ChartComponentBase<HorizontalBarChartConfig<TItem>, ChartDataset<TItem>, TItem, ChartOptions>
    {
        /// <summary>
        /// Sequence numbers 0 to 3 must stay constant literals so the renderer can diff the canvas
        /// between renders.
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
        /// <summary>
        /// Enum parameters left unset hold their zero value, which is still converted and passed
        /// on.
        /// </summary>
        [Parameter] public Enums.Hover Hover { get; set; }
        [Parameter] public Enums.Legend Legend { get; set; }
        /// <summary>
        /// Nullable limits and bounds stay null unless set, and reach the builder as null.
        /// </summary>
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
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            optionsBuilder.SetAxesMaxTicksLimit(XMaxTicksLimit, YMaxTicksLimit);
            optionsBuilder.SetAxesBeginAtZero(XBeginAtZero, YBeginAtZero);
            // Arguments are grouped per axis (X min, X max, Y min, Y max), not in the order the
            // properties are declared.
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
