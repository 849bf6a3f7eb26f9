// Stand-in for the Belneno backend REST API, which can't be had here.
// The print tabs of a medium (named by friendly name and platform): circulation and its column chart,
// household coverage by region, sections, technical facts. Reach is served by ReachRoutes.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Primitives;

namespace BelnenoApi.Routes;

/// <summary>A medium's entry in data/circulation.json; the rows keep the API's CirculationRow names.</summary>
public record CirculationData(int Medium, string AuditTypeCode, string Certificate, Dictionary<string, double> RegionShares, JsonObject[] Rows);

/// <summary>A medium's entry in data/sections.json: sections and texts in the API's shape.</summary>
public record SectionData(int Medium, JsonArray? Sections, JsonArray? Texts);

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
    }

    /// <summary>The medium with this friendly name (or name with hyphens) on this platform (the URL segment), or null.</summary>
    public static Medium? Find(DataStore data, string friendly, string platform) => data.Media().Find(friendly, platform);

    private static CirculationData? Circulation(DataStore data, Medium medium) =>
        data.Load<CirculationData[]>("circulation.json").FirstOrDefault(c => c.Medium == medium.Id);

    private static long Reach(TargetFilter filter, Medium medium, bool daily) => daily ? filter.Day(medium) : filter.Week(medium);

    private static QueryCollection Query(params (string Key, StringValues Value)[] pairs) =>
        new(pairs.Where(p => !StringValues.IsNullOrEmpty(p.Value)).ToDictionary(p => p.Key, p => p.Value));
}
