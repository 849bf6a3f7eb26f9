/*
 * Chart datapoint models built on an abstract base that fixes a typed Value, a display Label and a
 * list of background colour strings. Each subclass chooses how its label and colours are computed.
 * Line-chart points take their label from a source string, and radio points pick a colour from a
 * year label. Doughnut points choose a colour by whether the option name contains the Swedish word
 * for men or women. Circulation pie points turn their type into a hyphenated code and map it to a
 * colour. Every colour getter builds a new list on each read, so a caller that changes one list
 * affects no other point.
 */
using Belneno.Web.Extensions;

namespace Belneno.Web.Models;

public abstract class CommonDatapoint<TDataType>
{
    public abstract TDataType Value { get; set; }
    public abstract string Label { get; }
    public abstract List<string> BackgroundColors { get; }
}

// Used for drawing line graphs
public class CommonLineChartDatapoint<TDataType> : CommonDatapoint<TDataType>
{
    public DateTime Date { get; set; }
    public string LabelSource { get; set; } = null!;
    public override TDataType Value { get; set; } = default!;
    public override string Label => LabelSource;
    public override List<string> BackgroundColors => new List<string> { "#003A45" };
}

public class PodReachLineChartDatapoint : CommonDatapoint<long>
{
    public override long Value { get; set; }
    public DateTime Date { get; set; }
    public override List<string> BackgroundColors => new List<string> { "#003A45" };
    public override string Label => "Räckvidd";
}

public class RadioLineChartDatapoint : CommonDatapoint<decimal?>
{
    public override decimal? Value { get; set; }
    public int Year { get; set; }
    public int Week { get; set; }
    public string LabelSource { get; set; } = null!;
    public override List<string> BackgroundColors
    {
        get
        {
            // The match is on exact text, so any label outside the listed years, including null,
            // gets the default colour. Some years share a colour, for example 2026 and 2022.
            var bgColours = LabelSource switch
            {
                "2028" => new List<string> { "#91b5ff" },
                "2027" => new List<string> { "#6e29af" },
                "2026" => new List<string> { "#a0e400" },
                "2025" => new List<string> { "#d62c5c" },
                "2024" => new List<string> { "#003A45" },
                "2023" => new List<string> { "#ec5616" },
                "2022" => new List<string> { "#a0e400" },
                "2021" => new List<string> { "#6e29af" },
                "2020" => new List<string> { "#91b5ff" },
                "2019" => new List<string> { "#54ddb0" },
                "2018" => new List<string> { "#2b51ff" },
                _ => new List<string> { "#003A45" },
            };

            return bgColours;
        }
    }
    public override string Label => LabelSource;
}

public class BasicsDoughnutChartDatapoint : CommonDatapoint<long>
{
    public string MediaName { get; set; } = null!;
    public string SurveyName { get; set; } = null!;
    public string QuestionName { get; set; } = null!;
    public string OptionName { get; set; } = null!;
    public bool IsMaleOption
    {
        get
        {
            // Lowers the name and splits it on single spaces. "Män 15-24" gives ["män", "15-24"]
            // and matches, while a token with punctuation attached, such as "män,", does not.
            var opts = OptionName.ToLower().Split(" ");

            return opts.Contains("män");
        }
    }
    public long Reach { get; set; }
    //In %
    public double ReachPct { get; set; }
    public long TotalReach { get; set; }
    public int Percentage
    {
        get
        {
            // A zero or negative total returns 0 instead of dividing, and RemainingPercentage then
            // gives 100.
            if (TotalReach <= 0) return 0;

            // Decimal division keeps the fraction, and halves round away from zero. Reach 1 of
            // TotalReach 8 gives 12.5, which becomes 13.
            return (int)Math.Round(Reach / (decimal)TotalReach * 100, MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>
    /// Nothing clamps Percentage, so Reach 150 of TotalReach 100 gives 150 here and a remainder of
    /// -50.
    /// </summary>
    public int RemainingPercentage => 100 - Percentage;
    public override long Value { get; set; }
    public override string Label => OptionName;

    public override List<string> BackgroundColors
    {
        get
        {
            // Uses the same space-split tokens as IsMaleOption. Men are checked first, so an
            // option naming both gets the men colours, and an option naming neither gets a single
            // fallback colour.
            var opts = OptionName.ToLower().Split(" ");
            if (opts.Contains("män"))
            {
                return new List<string> { "#006578", "#cdcdcd" }; //light
            }

            if (opts.Contains("kvinnor"))
            {
                return new List<string> { "#0090AB", "#cdcdcd" }; //primary
            }

            return new List<string> { "#ff0000" };
        }
    }
}


/// <summary>
/// Inherits all the doughnut data and percentage logic but returns one fixed colour whatever the
/// option name is.
/// </summary>
public class BasicsBarChartDatapoint : BasicsDoughnutChartDatapoint
{
    public override List<string> BackgroundColors
    {
        get
        {
            var opts = OptionName.ToLower();
            return new List<string> { "#006578" };
        }
    }
}

public class BasicsAdBarChartDatapoint : CommonDatapoint<long>
{
    public string Advertiser { get; set; } = null!;
    public override long Value { get; set; }
    public override string Label => Advertiser;

    public override List<string> BackgroundColors
    {
        get
        {
            var opts = Advertiser.ToLower();
            return new List<string> { "#006578" };
        }
    }
}

public class CirculationPieChartDatapoint : CommonDatapoint<long>
{
    public string MediaName { get; set; } = null!;
    public int Year { get; set; }
    public string? Order { get; set; }
    public override long Value { get; set; }
    public string Type { get; set; } = null!;
    /// <summary>
    /// Replaces Swedish characters through the extension, then lowers, trims the ends and turns
    /// each space into a hyphen. For example, "Abonnemang fullt betalda" becomes
    /// "abonnemang-fullt-betalda", and a double space inside the text becomes a double hyphen.
    /// </summary>
    public string TypeCode => Type.SwedishCharactersToEnglish().ToLower().Trim().Replace(' ', '-');
    public override string Label => Type;

    public override List<string> BackgroundColors
    {
        get
        {
            // Any type code not listed here falls back to black.
            var bgColours = TypeCode switch
            {
                "abonnemang-fullt-betalda" => new List<string> { "#003A45" },
                "rabatt" => new List<string> { "#006e8d" },
                "friexemplar" => new List<string> { "#0090AB" },
                "losnummer" => new List<string> { "#00BBDE" },
                _ => new List<string> { "black" },
            };

            return bgColours;
        }
    }
}
