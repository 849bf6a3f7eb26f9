/*
 * Maps hover, legend, time and tick-format enum values to chart option objects or strings.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.Charts;

namespace Belneno.Web.Utilities;

public interface IChartOptionsProvider
{
    HoverOpt GetHover(Hover hover);

    LegendOpt GetLegend(Legend legend);

    string? GetAxesTime(Time time);

    string? GetTickFormat(TickFormat tick);
}
