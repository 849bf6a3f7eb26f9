/*
 * Renders a doughnut chart as a single canvas element and collects its settings as component
 * parameters. When the base class asks for options, BuildOptions converts hover and legend through
 * ChartOptionsProvider. It then passes tooltips, cutout percentage and aspect ratio to the builder
 * and calls the base implementation last.
 */
using Belneno.Web.Models.Charts;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class DoughnutChart<TItem> : ChartComponentBase<DoughnutChartConfig<TItem>, DoughnutChartDataset<TItem>, TItem, DoughnutChartOptions>
    {
        /// <summary>
        /// Sequence numbers 0 to 3 are fixed literals so the renderer can match the canvas across
        /// renders; keep them constant when adding attributes.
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
        [Parameter] public bool ShowTooltips { get; set; } = false;
        /// <summary>
        /// Null by default and passed to the builder unchanged when the caller leaves it unset.
        /// </summary>
        [Parameter] public int? CutoutPercentage { get; set; }

        protected override void BuildOptions(IChartOptionsBuilder<DoughnutChartOptions> optionsBuilder)
        {
            optionsBuilder.SetHover(ChartOptionsProvider.GetHover(Hover));
            optionsBuilder.SetLegend(ChartOptionsProvider.GetLegend(Legend));
            optionsBuilder.SetTooltips(ShowTooltips);
            optionsBuilder.SetCutoutPercentage(CutoutPercentage);
            optionsBuilder.SetAspectRatio(AspectRatio);

            base.BuildOptions(optionsBuilder);
        }
    }
}
