/*
 * Renders a stacked bar chart as one canvas element. Its parameters match the horizontal bar
 * chart's except that there are no tick limits. BuildOptions applies hover, legend, zero
 * baselines, bounds, tick formats, grid lines, Y step, tooltips and aspect ratio. It then always
 * turns stacking on before calling the base implementation.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.Charts;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class StackedBarChart<TItem> : ChartComponentBase<BarChartConfig<TItem>, StackedBarChartDataset<TItem>, TItem, BarChartOptions>
    {
        /// <summary>
        /// Sequence numbers 0 to 3 are constant literals the renderer uses to match the canvas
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
        /// Unset enum parameters keep their zero value and are still converted by
        /// ChartOptionsProvider.
        /// </summary>
        [Parameter] public Enums.Hover Hover { get; set; }
        [Parameter] public Enums.Legend Legend { get; set; }
        [Parameter] public bool? XBeginAtZero { get; set; }
        [Parameter] public bool? YBeginAtZero { get; set; }
        [Parameter] public int? XMin { get; set; }
        [Parameter] public int? YMin { get; set; }
        [Parameter] public int? XMax { get; set; }
        [Parameter] public int? YMax { get; set; }
        [Parameter] public TickFormat XTickFormat { get; set; }
        [Parameter] public TickFormat YTickFormat { get; set; }
        [Parameter] public float? YStepSize { get; set; }
        [Parameter] public bool ShowTooltips { get; set; } = false;

        protected override void BuildOptions(IChartOptionsBuilder<BarChartOptions> optionsBuilder)
        {
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            optionsBuilder.SetAxesBeginAtZero(XBeginAtZero, YBeginAtZero);
            // Grouped per axis: X min, X max, Y min, Y max.
            optionsBuilder.SetAxesMinMax(XMin, XMax, YMin, YMax);
            optionsBuilder.SetAxesTickFormat(ChartOptionsProvider.GetTickFormat(XTickFormat), ChartOptionsProvider.GetTickFormat(YTickFormat));
            optionsBuilder.SetXAxesGridLine(XGridLine);
            optionsBuilder.SetYAxesGridLine(YGridLine);
            optionsBuilder.SetYAxesStepSize(YStepSize);
            optionsBuilder.SetTooltips(ShowTooltips);
            optionsBuilder.SetAspectRatio(AspectRatio);
            // Stacking is fixed on with no parameter to turn it off, and is set after the other
            // options and before the base call.
            optionsBuilder.SetAxesStacked(true);

            base.BuildOptions(optionsBuilder);
        }
    }
}
