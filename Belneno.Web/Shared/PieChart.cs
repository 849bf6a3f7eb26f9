/*
 * Renders a pie chart as a single canvas element and supplies a short option set. BuildOptions
 * converts hover and legend through ChartOptionsProvider, passes tooltips and aspect ratio
 * straight to the builder, and then lets the base class continue.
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
    public class PieChart<TItem> : ChartComponentBase<PieChartConfig<TItem>, PieChartDataset<TItem>, TItem, PieChartOptions>
    {
        /// <summary>
        /// Sequence numbers 0 to 3 stay fixed literals so the renderer can diff the canvas.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "canvas");
            builder.AddAttribute(1, "id", ElementId);
            builder.AddAttribute(2, "class", ClassNames);
            builder.AddAttribute(3, "style", StyleNames);
            builder.CloseElement();
        }

        [Parameter] public double AspectRatio { get; set; } = 2;
        [Parameter] public Enums.Hover Hover { get; set; }
        [Parameter] public Enums.Legend Legend { get; set; }
        /// <summary>
        /// Tooltips are off unless the caller sets this to true.
        /// </summary>
        [Parameter] public bool ShowTooltips { get; set; } = false;

        protected override void BuildOptions(IChartOptionsBuilder<PieChartOptions> optionsBuilder)
        {
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            optionsBuilder.SetTooltips(ShowTooltips);
            optionsBuilder.SetAspectRatio(AspectRatio);

            base.BuildOptions(optionsBuilder);
        }
    }
}
