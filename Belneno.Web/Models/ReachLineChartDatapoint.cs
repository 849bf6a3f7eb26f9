/*
 * Represents one point on a reach-over-time line chart whose series label and line color are
 * derived entirely from the free-text Source. Private flags test Source either for a known phrase
 * or for a hyphen-separated segment equal to a keyword, and a "(målgrupp)" marker splits most
 * kinds into two colors. Label and BackgroundColors test these flags in a fixed order, so the
 * first matching rule decides.
 */
namespace Belneno.Web.Models;

public class ReachLineChartDatapoint : CommonDatapoint<ChartTimeLineData<long>>
{
    public DateTime Date { get; set; }
    public DateTime SurveyPeriodFrom { get; set; }
    public DateTime SurveyPeriodTo { get; set; }
    public string Source { get; set; } = null!;
    /// <summary>
    /// The value's date and number serialize under "t" and "y".
    /// </summary>
    public override ChartTimeLineData<long> Value { get; set; } = null!;

    /// <summary>
    /// Setting this to false makes Label return the raw Source even for tertial, full-year and
    /// internet sources; colors are unaffected.
    /// </summary>
    public bool OverrideLabel = true;

    public override string Label
    {
        get
        {
            // Order matters: a Source that is both tertial and full-year gets the tertial label. A
            // null Source matches no flag, and Label then returns null.
            if (IsTertial && OverrideLabel)
                return "ORVESTO Konsument:Tertial";
            if (IsOrvestoKonsument && OverrideLabel)
                return "ORVESTO Konsument Helår";
            if (IsOrvestoInternet && OverrideLabel)
                return "ORVESTO Internet";
            return Source;
        }
    }

    public override List<string> BackgroundColors
    {
        get
        {
            // Rules are tried top to bottom, so "X - Tertial - Mobil" gets the tertial color and
            // never the mobile one. The internet rule ignores the audience marker.
            if (IsTertial && !IsTargetAudience)
                return (new string[] { "#00E5BA" }).ToList();
            if ((IsTertial && IsTargetAudience))
                return (new string[] { "#003A45" }).ToList();
            if (IsOrvestoKonsument && !IsTargetAudience)
                return (new string[] { "#92BFFF" }).ToList();
            if ((IsOrvestoKonsument && IsTargetAudience))
                return (new string[] { "#191973" }).ToList();
            if ((IsOrvestoInternet))
                return (new string[] { "#0060FF" }).ToList();
            if ((IsMobile && !IsTargetAudience))
                return (new string[] { "#802AB7" }).ToList();
            // The explicit audience checks catch sources such as "X - Mobil (målgrupp)": its
            // trimmed segment "mobil (målgrupp)" does not equal "mobil", so IsMobile is false
            // there.
            if ((IsMobile && IsTargetAudience) || IsMobileTargetAudience)
                return (new string[] { "#C700D3" }).ToList();
            if ((IsDesktop && !IsTargetAudience))
                return (new string[] { "#9EE900" }).ToList();
            if ((IsDesktop && IsTargetAudience) || IsDesktopTargetAudience)
                return (new string[] { "#00B600" }).ToList();
            if ((IsTotal && !IsTargetAudience))
                return (new string[] { "#0060FF" }).ToList();
            if ((IsTotal && IsTargetAudience) || IsTotalTargetAudience)
                return (new string[] { "#00B6FF" }).ToList();
            if ((IsApp && !IsTargetAudience))
                return (new string[] { "#FF5000" }).ToList();
            if ((IsApp && IsTargetAudience) || IsAppTargetAudience)
                return (new string[] { "#FEDB00" }).ToList();
            if ((IsBrand && !IsTargetAudience))
                return (new string[] { "#EB0064" }).ToList();
            if ((IsBrand && IsTargetAudience))
                return (new string[] { "#9B0028" }).ToList();
            return new string[] { "black" }.ToList();
        }
    }

    private bool IsTertial
    {
        get
        {
            // Segment matching: "Foo - Tertial " splits on '-' into "Foo " and " Tertial ", and
            // the trimmed, lowercased second segment equals "tertial".
            return ((Source?.ToLower().Contains("ok:tertial") ?? false) ||
                (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("tertial")) ?? false));
        }
    }

    private bool IsOrvestoKonsument
    {
        get
        {
            return ((Source?.ToLower().Contains("orvesto konsument helår") ?? false) ||
                (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("helår")) ?? false));
        }
    }

    private bool IsOrvestoInternet
    {
        get
        {
            return ((Source?.ToLower().Contains("orvesto internet") ?? false) ||
                (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("internet")) ?? false));
        }
    }

    public bool IsTargetAudience
    {
        get
        {
            return Source?.ToLower().Contains("(målgrupp)") ?? false;
        }
    }

    public bool IsMobileTargetAudience
    {
        get
        {
            return Source?.ToLower().Contains("mobil (målgrupp)") ?? false;
        }
    }

    public bool IsDesktopTargetAudience
    {
        get
        {
            return Source?.ToLower().Contains("desktop (målgrupp)") ?? false;
        }
    }

    public bool IsTotalTargetAudience
    {
        get
        {
            return Source?.ToLower().Contains("total (målgrupp)") ?? false;
        }
    }

    public bool IsAppTargetAudience
    {
        get
        {
            return Source?.ToLower().Contains("app (målgrupp)") ?? false;
        }
    }

    private bool IsMobile
    {
        get
        {
            return (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("mobil")) ?? false);
        }
    }

    private bool IsDesktop
    {
        get
        {
            return (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("desktop")) ?? false);
        }
    }

    private bool IsTotal
    {
        get
        {
            return (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("total")) ?? false);
        }
    }

    private bool IsApp
    {
        get
        {
            return (Source?.Split('-').Any(x => x.Trim().ToLower().Equals("app")) ?? false);
        }
    }

    private bool IsBrand
    {
        get
        {
            // Unlike the other segment flags, this one uses Contains, so any segment with
            // "(varumärke)" anywhere in it counts.
            return (Source?.Split('-').Any(x => x.Trim().ToLower().Contains("(varumärke)")) ?? false);
        }
    }
}
