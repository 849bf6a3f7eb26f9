// Stand-in for the Belneno backend REST API, which can't be had here.
// Digital media (desktop, mobile, mobile-app): the basics page's facts and the weekly site traffic.
using System.Globalization;

namespace BelnenoApi.Routes;

/// <summary>
/// Shape of Belneno.Shared's DigitalBasicsResult, as far as the client reads it: a print medium's basics
/// (PrintBasicsResult) with the contacts as OtherContacts (label as Task.Name), the category as Category
/// and the media houses that hold the medium.
/// </summary>
public record DigitalBasicsResult(
    int MediaId,
    string MediaName,
    int CustomerRoles,
    bool IsGoldStandard,
    List<Period> CurrentPeriods,
    object[]? Comments,
    object[]? OtherContacts,
    object Audit,
    object[] InPackages,
    object[] InMediaHouses,
    object Media,
    object? Category,
    object? TargetMediaText,
    SesameItem[] SesameInterests,
    SesameItem[]? FilteredSesameInterests,
    SesameItem[] SesameSpending,
    SesameItem[]? FilteredSesameSpending,
    string SesameInterestsSource,
    string SesameSpendingSource);

/// <summary>Shapes of Belneno.Shared's TrafficResult and SiteTrafficItem; deltas are fractions, IsTSAssured 0 or 1.</summary>
public record TrafficResult(int MediaId, string MediaName, SiteTrafficItem[] SiteTrafficItems);

public record SiteTrafficItem(int Year, string UnitName, int Serial, int PageViews, decimal? PageViewsDeltaPercentage,
    int UniqueBrowsers, decimal? UniqueBrowsersDeltaPercentage, int Visits, decimal? VisitsDeltaPercentage,
    decimal? VisitsPerUnique, decimal? PageViewsPerVisit, int IsTSAssured);

public static class DigitalRoutes
{
    public static void MapDigitalRoutes(this IEndpointRouteBuilder app)
    {
        // The medium by friendly name and platform, 404 when unknown. Query: genders, ages, regions (the
        // target group of the filtered tables). Computed as the print basics are (facts from print.json,
        // audit, packages, interests and spending from the reach cells); the media houses are those that
        // hold the medium through their members (bases.json).
        app.MapGet("basics/digital/{friendly}/{platform}", (string friendly, string platform, HttpRequest request, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } m)
            {
                return Results.NotFound();
            }

            PrintBasicsResult basics = OverviewRoutes.PrintBasics(data, m, request.Query);
            Medium[] media = data.Media();
            BaseData bases = data.Bases();
            return Results.Ok(new DigitalBasicsResult(
                m.Id,
                m.Name,
                basics.CustomerRoles,
                m.IsGoldStandard,
                basics.CurrentPeriods,
                basics.Comments,
                basics.Contacts?.Select(c => (object)new { Task = new { Name = c.Label }, c.Text, c.Email, c.Phone, c.PostalCode, c.City }).ToArray(),
                basics.Audit,
                basics.InPackages,
                media.Where(h => h.Platform == "media-house" && BaseRoutes.Descendants(h, media, bases).Any(d => d.Id == m.Id))
                    .Select(h => (object)new { h.Id, h.Name }).ToArray(),
                basics.Media,
                basics.PeriodicalCategory,
                basics.TargetMediaText,
                basics.SesameInterests,
                basics.FilteredSesameInterests,
                basics.SesameSpending,
                basics.FilteredSesameSpending,
                basics.SesameInterestsSource,
                basics.SesameSpendingSource));
        });

        // The weeks of one year (without a year, the latest in the data) for every unit, each
        // week's change against the week before it (none when the data lacks it); 404 for a
        // medium without traffic.
        app.MapGet("traffic/{friendly}/{platform}/{year:int?}", (string friendly, string platform, int? year, DataStore data) =>
        {
            TrafficData traffic = data.Traffic();
            Medium? medium = Find(data, friendly, platform);
            TrafficSite? site = traffic.Media.FirstOrDefault(s => s.FriendlyName == friendly && s.Platform == platform);
            if (medium is null || site is null)
            {
                return Results.NotFound();
            }

            int shown = year ?? traffic.Weeks.Max(w => w.Year);
            SiteTrafficItem[] items = traffic.Units
                .SelectMany(unit => traffic.Weeks.Where(w => w.Year == shown).OrderBy(w => w.Week).Select(week =>
                {
                    DateTime monday = ISOWeek.ToDateTime(week.Year, week.Week, DayOfWeek.Monday).AddDays(-7);
                    TrafficWeek? previous = traffic.Weeks.FirstOrDefault(w =>
                        w.Year == ISOWeek.GetYear(monday) && w.Week == ISOWeek.GetWeekOfYear(monday));
                    int[] now = Figures(site, week, unit);
                    int[]? before = previous is null ? null : Figures(site, previous, unit);
                    return new SiteTrafficItem(shown, unit.Name, week.Week,
                        now[0], Delta(now, before, 0), now[1], Delta(now, before, 1), now[2], Delta(now, before, 2),
                        Math.Round((decimal)now[2] / now[1], 2), Math.Round((decimal)now[0] / now[2], 2), site.IsTSAssured ? 1 : 0);
                }))
                .ToArray();
            return Results.Ok(new TrafficResult(medium.Id, medium.Name, items));
        });
    }

    private static Medium? Find(DataStore data, string friendly, string platform) =>
        data.Media().FirstOrDefault(m => m.FriendlyName == friendly && m.Platform == platform);

    /// <summary>Page views, unique browsers and visits of one site in one week and unit.</summary>
    private static int[] Figures(TrafficSite site, TrafficWeek week, TrafficUnit unit) =>
        new[] { site.PageViews, site.UniqueBrowsers, site.Visits }
            .Select((level, i) => (int)Math.Round(level * week.Index[i] * unit.Share))
            .ToArray();

    private static decimal? Delta(int[] now, int[]? before, int i) =>
        before is null ? null : Math.Round((decimal)(now[i] - before[i]) / before[i], 4);
}
