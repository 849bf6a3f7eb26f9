/*
 * Translates the chart enums into values for the chart options builder: hover and legend objects,
 * and lower-case strings for time units and tick formats. Unlisted hover and legend members, and
 * the None time and tick values, give null, which the builder's matching setters treat as leaving
 * the current setting alone.
 */
using Belneno.Web.Models.Charts;
using Belneno.Web.Enums;

namespace Belneno.Web.Utilities
{
    public class ChartOptionsProvider : IChartOptionsProvider
    {
        public HoverOpt? GetHover(Hover hover)
        {
            return HoverOption(hover);
        }
        public LegendOpt? GetLegend(Legend legend)
        {
            return LegendOption(legend);
        }
        public string? GetAxesTime(Time time)
        {
            return AxisTimeFormatted(time);
        }
        public string? GetTickFormat(TickFormat tick)
        {
            return TickFormatted(tick);
        }
        #region Privates
        private HoverOpt? HoverOption(Hover hover)
        {
            // Hover.None still yields an object, whose mode is the text "null" rather than a null
            // reference; only unlisted members give null.
            var hoverOpt = hover switch
            {
                Hover.None => new HoverOpt { Mode = "null" },
                Hover.Single => new HoverOpt { Mode = "single" },
                _ => null
            };

            return hoverOpt;
        }
        private LegendOpt? LegendOption(Legend legend)
        {
            var legendOpt = legend switch
            {
                Legend.None => new LegendOpt { Display = false },
                Legend.Top => new LegendOpt { Display = true, Position = "top" },
                Legend.Bottom => new LegendOpt { Display = true, Position = "bottom" },
                _ => null
            };

            return legendOpt;
        }
        private string? AxisTimeFormatted(Time time)
        {
            // Other members become their enum name in lower case, so the resulting string depends
            // on how the members are spelled.
            return time == Time.None ? null : time.ToString().ToLower();
        }
        private string? TickFormatted(TickFormat tick) 
        { 
            return tick == TickFormat.None ? null : tick.ToString().ToLower();
        }
        #endregion
    }
}
