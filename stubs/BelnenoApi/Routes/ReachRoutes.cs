// Stand-in for the Belneno backend REST API, which can't be had here.
// The reach pages of print and digital media: the reach table (reachs/…) and the reach timeline
// (charts/ReachSpline), computed from the medium's reach cells and the surveys in data/reach.json.
using System.Globalization;

namespace BelnenoApi.Routes;

/// <summary>A reach survey: Source names its series (Helår, Tertial or Internet), Period is its last month (yyyy-MM).</summary>
public record Survey(string Source, string Period, double Index);

/// <summary>Shapes of Belneno.Shared's ReachResult, ReachItem and CurrentPeriod; ReachPct is a fraction, PageViews in thousands.</summary>
public record ReachResult(int MediaId, string MediaName, ReachPeriod[] CurrentPeriods, ReachItem[] ReachItems);

public record ReachItem(string Period, string PeriodTo, long Reach, decimal ReachPct, long? PageViews, string SurveyName);

public record ReachPeriod(string Code, string Source, int Year, string MonthName, string? PeriodTo);

/// <summary>Shapes of Belneno.Shared's ReachLineChartResult and LineChartResultDatapoint.</summary>
public record ReachLineChartResult(ReachPoint[] ReachMonthDataPoints, ReachPoint[] ReachTertialDataPoints, ReachPoint[] ReachYearDataPoints);

public record ReachPoint(DateTime Date, string Source, long Value);

public static class ReachRoutes
{
    public static void MapReachRoutes(this IEndpointRouteBuilder app)
    {
        // Query: time (daily, else weekly), genders, ages, regions. One row per survey of the
        // medium, newest first; with a target group, the group's reach in percent of its population.
        app.MapGet("reachs/{friendly}/{platform}", (string friendly, string platform, HttpRequest request, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } medium)
            {
                return Results.NotFound();
            }

            var rows = Figures(data, medium, request.Query).OrderByDescending(f => f.Survey.Period).ToArray();
            // The current REACH period ends with the newest survey of the medium's kind, also when the
            // medium is in none.
            string periodTo = End(data.Surveys().Where(s => s.Source.Contains("Internet") == Digital(medium)).Max(s => s.Period)!).ToString("yyyy-MM-dd");
            ReachPeriod[] periods = data.Periods().Select(p => new ReachPeriod(p.Code, p.Source, p.Year, p.MonthName,
                p.Code == "REACH" ? periodTo : null)).ToArray();
            return Results.Ok(new ReachResult(medium.Id, medium.Name, periods, rows
                .Select(f => new ReachItem(f.Survey.Period, f.To.ToString("yyyy-MM-dd"), f.Reach, f.Pct, f.PageViews, f.Name)).ToArray()));
        });

        // Query: friendlyMediaName, platform, FromDate, ToDate (any invariant date form), time,
        // genders, ages, regions: the medium's surveys in the window as year, tertial and month points.
        app.MapGet("charts/ReachSpline", (HttpRequest request, DataStore data) =>
        {
            IQueryCollection query = request.Query;
            if (Find(data, query["friendlyMediaName"], query["platform"]) is not { } medium)
            {
                return Results.NotFound();
            }

            DateTime from = DateTime.TryParse(query["FromDate"], CultureInfo.InvariantCulture, out DateTime f) ? f : DateTime.MinValue;
            DateTime to = DateTime.TryParse(query["ToDate"], CultureInfo.InvariantCulture, out DateTime t) ? t : DateTime.MaxValue;
            var points = Figures(data, medium, query).Where(p => p.To >= from && p.To.AddMonths(-1) <= to).OrderBy(p => p.To).ToArray();
            ReachPoint[] Series(Func<string, bool> of) =>
                points.Where(p => of(p.Survey.Source)).Select(p => new ReachPoint(p.To.AddDays(1 - p.To.Day), p.Survey.Source, p.Reach)).ToArray();
            return Results.Ok(new ReachLineChartResult(
                Series(s => !s.Contains("Helår") && !s.Contains("Tertial")), Series(s => s.Contains("Tertial")), Series(s => s.Contains("Helår"))));
        });
    }

    /// <summary>
    /// The medium's reach in each of its surveys (Internet surveys for desktop, mobile and app media,
    /// the others for the rest), within the query's target group; page views only for the whole
    /// audience of a site with traffic.
    /// </summary>
    private static IEnumerable<(Survey Survey, DateTime To, long Reach, decimal Pct, long? PageViews, string Name)> Figures(
        DataStore data, Medium medium, IQueryCollection query)
    {
        Targets targets = data.Targets();
        TargetFilter filter = OverviewRoutes.Group(query, targets, query["regions"]);
        bool grouped = query.ContainsKey("genders") || query.ContainsKey("ages") || query.ContainsKey("regions");
        // The client may send time twice (in its path and again with the sidebar's filters).
        bool daily = query["time"].FirstOrDefault() == "daily";
        long reach = daily ? filter.Day(medium) : filter.Week(medium);
        long population = filter.Population(targets.Population ?? []);
        bool digital = Digital(medium);
        TrafficSite? site = grouped ? null : data.Traffic().Media.FirstOrDefault(s => s.FriendlyName == medium.FriendlyName && s.Platform == medium.Platform);
        // A medium without reach cells is in no survey.
        return data.Surveys().Where(s => s.Source.Contains("Internet") == digital && medium.Reach.Length > 0).Select(s =>
        {
            long value = (long)Math.Round(reach * s.Index);
            return (s, End(s.Period), value,
                population == 0 ? 0 : Math.Round((decimal)value / population, 4),
                site is null ? (long?)null : (long)Math.Round(site.PageViews * s.Index / (daily ? 7000 : 1000)),
                grouped ? s.Source + " (målgrupp)" : s.Source);
        });
    }

    private static bool Digital(Medium medium) => medium.Platform is "desktop" or "mobile" or "mobile-app";

    /// <summary>The last day of a survey's month (yyyy-MM).</summary>
    private static DateTime End(string period) => DateTime.ParseExact(period, "yyyy-MM", CultureInfo.InvariantCulture).AddMonths(1).AddDays(-1);

    private static Medium? Find(DataStore data, string? friendly, string? platform) =>
        data.Media().Find(friendly ?? "", platform?.Replace("-grid", "") ?? "");
}
