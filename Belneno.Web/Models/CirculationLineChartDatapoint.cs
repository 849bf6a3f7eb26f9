/*
 * Describes one circulation figure for a line chart, using the free-text Type as the series label
 * and mapping a normalized slug of it to a line color.
 */
using Belneno.Web.Extensions;

namespace Belneno.Web.Models;

public class CirculationLineChartDatapoint : CommonDatapoint<long>
{
    public string MediaName { get; set; } = null!;
    public int Year { get; set; }
    public string Order { get; set; } = null!;
    public override long Value { get; set; }
    public string Type { get; set; } = null!;
    public string TypeCode
    {
        get
        {
            // After SwedishCharactersToEnglish the text is lowercased and trimmed, spaces become
            // hyphens, and percent signs and commas are dropped; e.g. a converted "Rabatt "
            // becomes "rabatt", and the color switch matches these slugs exactly.
            return Type.SwedishCharactersToEnglish()
                .ToLower()
                .Trim()
                .Replace(' ', '-')
                .Replace("%", "")
                .Replace(",", "");
        }
    }
    public override string Label => Type;
    public override List<string> BackgroundColors
    {
        get
        {
            // Any slug not listed, including a small spelling change in Type, falls back to black.
            return TypeCode switch
            {
                "abonnemang-fullt-betalda" => new List<string> { "#003A45" },
                "abonnemang-over-25-hogst-50-rabatt" => new List<string> { "red" },
                "rabatt" => new List<string> { "#006e8d" },
                "friexemplar" => new List<string> { "#0090AB" },
                "losnummer" => new List<string> { "#00BBDE" },
                _ => new List<string> { "black" },
            };
        }
    }
}
