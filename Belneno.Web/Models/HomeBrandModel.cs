/*
 * Models the home page brand list: a source with ranked brand items, each carrying optional day
 * and week reach and per-platform reach. Views can ask whether any lists or platforms exist, and
 * they get reach already shortened to thousands with a trailing apostrophe.
 */
namespace Belneno.Web.Models;

public class HomeBrandModel
{
    public string Source { get; set; } = null!;
    public IList<HomeBrandItemModel> TotalLists { get; set; } = null!;

    public bool AnyTotalLists
    {
        get
        {
            // Both a null list and an empty list count as none.
            return TotalLists?.Any() ?? false;
        }
    }
    public bool AnyTotalListPlatforms
    {
        get
        {
            // True only when at least one item has a non-null, non-empty Platforms list.
            return TotalLists?.Any(x => x.Platforms?.Any() ?? false) ?? false;
        }
    }
}

public class HomeBrandItemModel
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
    public int Ranking { get; set; }
    public bool IsGoldStandard { get; set; }
    public bool HasPrintStatistics
    {
        get
        {
            if (Platforms == null)
                return false;

            // Only a platform named "Dagspress" or "Tidskrifter" (case-insensitive, current
            // culture) that is also backend data counts; a matching name without IsBackendData
            // does not.
            return Platforms.Any(x =>
                (x.Name.Equals("Dagspress", StringComparison.CurrentCultureIgnoreCase) && x.IsBackendData) ||
                (x.Name.Equals("Tidskrifter", StringComparison.CurrentCultureIgnoreCase) && x.IsBackendData)
                );
        }
    }
    public string ImageSrc { get; set; } = null!;
    public string ImageAlt { get; set; } = null!;
    public int? WeekReach { get; set; }
    public int? DayReach { get; set; }
    public string FormattedWeekReach
    {
        get
        {
            if (WeekReach == null)
                return "-";
            // Integer division truncates to thousands, so 12,345,678 shows as 12,345' (group
            // separator per current culture) and 999 as 0'; a null reach shows "-".
            return $"{WeekReachThousands:n0}'";
        }
    }
    public string FormattedDayReach
    {
        get
        {
            if (DayReach == null)
                return "-";
            return $"{DayReachThousands:n0}'";
        }
    }
    public string MediaUrl { get; set; } = null!;
    public string Href { get; set; } = null!;
    public List<HomeBrandPlatform> Platforms { get; set; } = null!;

    private int? WeekReachThousands => WeekReach / 1000;
    private int? DayReachThousands => DayReach / 1000;
}

public class HomeBrandPlatform
{
    public string Name { get; set; } = null!;
    public bool IsBackendData { get; set; }
    public string? MediaUrl { get; set; }
    public int? DayReach { get; set; }
    public int? WeekReach { get; set; }
    public string FormattedWeekReach
    {
        get
        {
            if (WeekReach == null)
                return "-";
            // Uses the same truncating thousands format as the brand item's reach.
            return $"{WeekReachThousands:n0}'";
        }
    }
    public string FormattedDayReach
    {
        get
        {
            if (DayReach == null)
                return "-";
            return $"{DayReachThousands:n0}'";
        }
    }

    private int? WeekReachThousands => WeekReach / 1000;
    private int? DayReachThousands => DayReach / 1000;
}
