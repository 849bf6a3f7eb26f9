/*
 * Describes one circulation figure for a stacked bar chart. The single-character Type is parsed to
 * a char and converted to CirculationStackedBarChartTypeCodes, and that enum drives both the
 * default series label and the fill color.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models;

public class CirculationBarChartDatapoint : CommonDatapoint<long>
{
    public string MediaName { get; set; } = null!;
    public int Year { get; set; }
    public override long Value { get; set; }
    public string Type { get; set; } = null!;
    public char TypeCode
    {
        get
        {
            // TryParse succeeds only for a non-null string of exactly one character; anything
            // else, such as "P1" or "", yields the default char '\0' before enum conversion.
            if (char.TryParse(Type, out char x))
                return x;
            return new char();
        }
    }
    public CirculationStackedBarChartTypeCodes TypeEnum => TypeCode.ToEnum<CirculationStackedBarChartTypeCodes>();
    public string? ExplicitLabel { get; set; }
    public override string Label
    {
        get
        {
            // A non-empty ExplicitLabel always wins over the enum description, so a series can be
            // renamed without changing its color.
            if (string.IsNullOrEmpty(ExplicitLabel))
                return TypeEnum.GetDescription();
            return ExplicitLabel;
        }
    }
    public override List<string> BackgroundColors
    {
        get
        {
            // Each datapoint contributes a one-element list, so consumers that flatten or group
            // get one color per bar; unmatched codes fall back to black.
            return TypeEnum switch
            {
                CirculationStackedBarChartTypeCodes.Print => new List<string> { "#003A45" },
                CirculationStackedBarChartTypeCodes.Digital => new List<string> { "#006e8d" },
                CirculationStackedBarChartTypeCodes.DigitalPlus => new List<string> { "#00BBDE" },
                _ => new List<string> { "black" },
            };
        }
    }
}
