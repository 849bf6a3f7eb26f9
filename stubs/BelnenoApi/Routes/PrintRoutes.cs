// Stand-in for the Belneno backend REST API, which can't be had here.
// The print tabs of a medium (named by friendly name and platform): circulation and its column chart,
// household coverage by region, sections, reach by survey and its chart, technical facts.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Primitives;

namespace BelnenoApi.Routes;

/// <summary>A medium's entry in data/circulation.json; the rows keep the API's CirculationRow names.</summary>
public record CirculationData(int Medium, string AuditTypeCode, string Certificate, Dictionary<string, double> RegionShares, JsonObject[] Rows);

/// <summary>A medium's entry in data/sections.json: sections and texts in the API's shape.</summary>
public record SectionData(int Medium, JsonArray? Sections, JsonArray? Texts);

public record SurveyData(int Medium, Survey[] Surveys);

/// <summary>Period is the survey's last month (yyyy-MM).</summary>
public record Survey(string Name, string Period, double Factor);

public static class PrintRoutes
{
    private const string WholeYear = "Helår";
    private static readonly CultureInfo Swedish = CultureInfo.GetCultureInfo("sv-SE");

    public static void MapPrintRoutes(this IEndpointRouteBuilder app)
    {
        // The medium's rows under its certificate's list name, newest first, with the year of its
        // latest row as the CIRCULATION period. No rows: the lists are left out.
        app.MapGet("circulations/{friendly}/{platform}", (string friendly, string platform, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } medium) return Results.NotFound();
            var answer = new Dictionary<string, object?> { ["mediaId"] = medium.Id, ["mediaName"] = medium.Name };
            if (Circulation(data, medium) is { } c)
            {
                answer["auditTypeCode"] = c.AuditTypeCode;
                answer["currentPeriods"] = new[] { new { code = "CIRCULATION", year = (int)c.Rows[0]["year"]! } };
                answer[c.Certificate] = c.Rows;
            }
            return Results.Ok(answer);
        });

        // Query: friendlyMediaName, platform, FromYear, ToYear, includewhereof. One point a whole year:
        // the circulation (type "-"), and with includewhereof its digital ("D") and digital plus ("P") parts.
        app.MapGet("charts/CirculationColumn", (string friendlyMediaName, string platform, int? fromYear, int? toYear,
            bool? includewhereof, DataStore data) =>
        {
            if (Find(data, friendlyMediaName, platform) is not { } medium) return Results.NotFound();
            var points = (Circulation(data, medium)?.Rows ?? [])
                .Where(r => (string?)r["periodName"] == WholeYear && (int)r["year"]! >= (fromYear ?? 0) && (int)r["year"]! <= (toYear ?? 9999))
                .SelectMany(r => new[] { ("-", "circulation"), ("D", "digital"), ("P", "digitalPlus") }
                    .Where(t => r[t.Item2] is not null && (t.Item1 == "-" || includewhereof == true))
                    .Select(t => new { mediaName = medium.Name, year = (int)r["year"]!, type = t.Item1, value = (long)r[t.Item2]! }))
                .OrderBy(p => p.year);
            return Results.Ok(new { dataPoints = points });
        });

        // The latest whole year's circulation spread over the regions by the medium's shares, against
        // each region's households, population and the medium's reach there.
        app.MapGet("coverages/{friendly}/{platform}", (string friendly, string platform, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } medium) return Results.NotFound();
            Targets targets = data.Targets();
            JsonObject? year = Circulation(data, medium)?.Rows.FirstOrDefault(r => (string?)r["periodName"] == WholeYear);
            if (year is null) return Results.Ok(new { mediaId = medium.Id, mediaName = medium.Name, coverageItems = Array.Empty<object>() });
            var items = targets.Regions.Select(region =>
            {
                var filter = new TargetFilter(Query(("region", region.Code)), targets);
                long circulation = (long)Math.Round((int)year["circulation"]! * Circulation(data, medium)!.RegionShares.GetValueOrDefault(region.Code));
                long population = filter.Population(targets.Population ?? []), reach = Reach(filter, medium, medium.Platform == "daily");
                return new
                {
                    mediaId = medium.Id, mediaName = medium.Name, period = year["year"]!.ToString(), regionName = region.Name,
                    regionPopulation = population.ToString("N0", Swedish), regionHouseholds = region.Households.ToString("N0", Swedish),
                    circulationName = "TS-upplaga", circulation = circulation.ToString("N0", Swedish),
                    coverage = ((double)circulation / region.Households).ToString("P1", Swedish),
                    reach = reach.ToString("N0", Swedish), reachPct = ((double)reach / population).ToString("P1", Swedish)
                };
            });
            return Results.Ok(new
            {
                mediaId = medium.Id, mediaName = medium.Name,
                currentPeriods = new[] { new { code = "CIRCULATION", year = (int)year["year"]! } }, coverageItems = items
            });
        });

        app.MapGet("sections/{friendly}/{platform}", (string friendly, string platform, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } medium) return Results.NotFound();
            SectionData? facts = data.Load<SectionData[]>("sections.json").FirstOrDefault(f => f.Medium == medium.Id);
            return Results.Ok(new { mediaSections = facts?.Sections ?? [], mediaTexts = facts?.Texts ?? [] });
        });

        app.MapGet("technicals/{friendly}/{platform}", (string friendly, string platform, DataStore data) =>
            Find(data, friendly, platform) is not { } medium ? Results.NotFound()
                : Results.Ok(data.Load<JsonObject[]>("technical.json").FirstOrDefault(f => (int)f["medium"]! == medium.Id) ?? new JsonObject()));

        // Query: time (daily: day reach; a daily paper always counts by day), and a target group as
        // genders, ages, regions. One row per survey that covers the medium, newest first; with a target
        // group the survey names are marked "(målgrupp)". The current REACH period ends with its month.
        app.MapGet("reachs/{friendly}/{platform}", (string friendly, string platform, HttpRequest request, DataStore data) =>
        {
            if (Find(data, friendly, platform) is not { } medium) return Results.NotFound();
            Targets targets = data.Targets();
            TargetFilter filter = Filter(request.Query, targets);
            bool daily = Daily(request.Query, medium), targeted = new[] { "genders", "ages", "regions" }.Any(request.Query.ContainsKey);
            long reach = Reach(filter, medium, daily), population = filter.Population(targets.Population ?? []);
            Period current = data.Periods().Single(p => p.Code == "REACH");
            int month = Array.FindIndex(Swedish.DateTimeFormat.MonthNames, n => n.Equals(current.MonthName, StringComparison.OrdinalIgnoreCase)) + 1;
            return Results.Ok(new
            {
                mediaId = medium.Id, mediaName = medium.Name,
                currentPeriods = new[] { new { code = current.Code, source = current.Source, year = current.Year, monthName = current.MonthName,
                    periodTo = new DateTime(current.Year, month, DateTime.DaysInMonth(current.Year, month)).ToString("yyyy-MM-dd") } },
                reachItems = Surveys(data, medium).Select(s => new
                {
                    period = s.Period, surveyName = s.Name + (targeted ? " (målgrupp)" : ""), dayTypeName = daily ? "Dag" : "Vecka",
                    reach = Math.Round(s.Factor * reach), reachPct = population == 0 ? 0 : Math.Round(s.Factor * reach / population, 4)
                })
            });
        });

        // Query: friendlyMediaName, platform, FromDate, ToDate, selectedPeriod (H: whole years, T…: tertials),
        // time, and a target group as genders, ages, regions. One point per survey ending in the range.
        app.MapGet("charts/ReachSpline", (string friendlyMediaName, string platform, string? fromDate, string? toDate,
            string? selectedPeriod, HttpRequest request, DataStore data) =>
        {
            if (Find(data, friendlyMediaName, platform) is not { } medium) return Results.NotFound();
            long reach = Reach(Filter(request.Query, data.Targets()), medium, Daily(request.Query, medium));
            bool tertial = selectedPeriod?.StartsWith('T') == true;
            var points = Surveys(data, medium)
                .Select(s => (s, date: DateTime.ParseExact(s.Period, "yyyy-MM", CultureInfo.InvariantCulture)))
                .Where(p => p.date >= (Date(fromDate) ?? DateTime.MinValue) && p.date <= (Date(toDate) ?? DateTime.MaxValue))
                .OrderBy(p => p.date)
                .Select(p => new { date = p.date, source = $"{medium.Name} - {(tertial ? "Tertial" : WholeYear)}", value = (long)Math.Round(p.s.Factor * reach), isComplete = true })
                .ToArray();
            return Results.Ok(tertial ? new { reachTertialDataPoints = points } : (object)new { reachYearDataPoints = points });
        });
    }

    /// <summary>The medium with this friendly name (or name with hyphens) on this platform (the URL segment), or null.</summary>
    public static Medium? Find(DataStore data, string friendly, string platform) => data.Media().Find(friendly, platform);

    private static CirculationData? Circulation(DataStore data, Medium medium) =>
        data.Load<CirculationData[]>("circulation.json").FirstOrDefault(c => c.Medium == medium.Id);

    private static Survey[] Surveys(DataStore data, Medium medium) =>
        data.Load<SurveyData[]>("surveys.json").FirstOrDefault(s => s.Medium == medium.Id)?.Surveys ?? [];

    private static bool Daily(IQueryCollection query, Medium medium) =>
        medium.Platform == "daily" || string.Equals(query["time"], "daily", StringComparison.OrdinalIgnoreCase);

    private static long Reach(TargetFilter filter, Medium medium, bool daily) => daily ? filter.Day(medium) : filter.Week(medium);

    /// <summary>The target group the client sends under plural names (genders, ages, regions).</summary>
    private static TargetFilter Filter(IQueryCollection query, Targets targets) =>
        new(Query(("gender", query["genders"]), ("age", query["ages"]), ("region", query["regions"])), targets);

    private static QueryCollection Query(params (string Key, StringValues Value)[] pairs) =>
        new(pairs.Where(p => !StringValues.IsNullOrEmpty(p.Value)).ToDictionary(p => p.Key, p => p.Value));

    /// <summary>The client writes dates in its own culture: invariant or Swedish.</summary>
    private static DateTime? Date(string? text) =>
        DateTime.TryParse(text, CultureInfo.InvariantCulture, out DateTime d) || DateTime.TryParse(text, Swedish, out d) ? d : null;
}
