// Stand-in for the Belneno backend REST API, which can't be had here.
// The sidebar's look-ups (title quick search, region and municipality search) and the reach table
// of the search page.
using System.Globalization;
using Microsoft.Extensions.Primitives;

namespace BelnenoApi.Routes;

/// <summary>Shape of Belneno.Shared's MenuItem.</summary>
public record MenuItem(string Name, string Url);

/// <summary>Shape of Belneno.Web's RegionSearchHit: the client puts "r" + Code on the route.</summary>
public record RegionSearchHit(string AregionCode, string Code, string DisplayName);

/// <summary>Shapes of Belneno.Shared's SearchResult and the classes it holds.</summary>
public record SearchResult(
    TargetReachHeader[] TargetReachHeaders,
    string TargetSourceYear,
    string TargetSourceWeek,
    string[] TargetSources,
    TargetTableResult[] TargetTables,
    DemographicTableResult DemographicTable,
    long DemographicPopulationSum,
    string DemographicPopulationSource,
    long WomenSum,
    long MenSum,
    GenderAgePopulationResult[] GenderAgePopulations);

public record TargetReachHeader(string Title, string Tooltip, bool Blurred);

public record TargetTableResult(string Title, int Ip, long Population, TargetRowResult[] TargetRows);

/// <summary>PlatformType is the number of Belneno.Shared's PlatformTypes: the platform code's number less one.</summary>
public record TargetRowResult(int MediaId, int Index, bool IsGoldStandard, string MediaName, string MediaUrl,
    int PlatformType, string Time, string[] ColumnValues, double SortValue);

/// <summary>GenderType is the number of Belneno.Shared's GenderTypes (0 men, 1 women).</summary>
public record GenderAgePopulationResult(int GenderType, string Age, long Population);

public record DemographicTableResult(DemographicTableRowResult[] DemographicTableRows, string PopulationSource,
    string Population1680Source, string HouseholdSource, string AverageIncomeSource);

public record DemographicTableRowResult(string Region, long Population, long Population1680, long Households, long AverageIncome);

public static class SearchRoutes
{
    private const int MaxHits = 10;
    private static readonly CultureInfo Swedish = CultureInfo.GetCultureInfo("sv-SE");

    public static void MapSearchRoutes(this IEndpointRouteBuilder app)
    {
        // Query: searchTerm. Media whose name, friendly name or owner holds the term, each linking
        // to its basics page.
        app.MapGet("menus/quicksearch", (string? searchTerm, DataStore data) =>
        {
            Platform[] platforms = data.Platforms();
            return data.Media()
                .Where(m => Holds(m.Name, searchTerm) || Holds(m.FriendlyName, searchTerm) || Holds(m.Owner, searchTerm))
                .Take(MaxHits)
                .Select(m => new MenuItem($"{m.Name} ({platforms.Single(p => p.Path == m.Platform).Name})", $"basep/basefr/{m.MediaUrl}/basics"));
        });

        // Query: searchTerm, region (the codes already chosen, left out of the hits).
        app.MapGet("menus/regions", (string? searchTerm, string? region, DataStore data) =>
            data.Targets().Regions
                .Where(r => Holds(r.Name, searchTerm) && !Chosen(region, r.Code))
                .Take(MaxHits)
                .Select(r => new RegionSearchHit(r.Code[1..], r.Code[1..], r.Name)));

        // Query: searchTerm, region (as above). Municipalities and the region each lies in.
        app.MapGet("menus/areas", (string? searchTerm, string? region, DataStore data) =>
            (data.Targets().Municipalities ?? [])
                .Where(m => Holds(m.Name, searchTerm) && !Chosen(region, m.Code))
                .Take(MaxHits)
                .Select(m => new RegionSearchHit(m.Region[1..], m.Code[1..], m.Name)));

        // Query (the client's ReachTableRequest, lists repeated under plural names): platforms,
        // categories, genders, ages, regions, searchTerm, time (daily, otherwise weekly), view
        // (detailed: one table per chosen region), sortBy (index, medie, platform, a column title;
        // otherwise reach), sortDirection (Asc, otherwise descending), size (a number, otherwise all).
        app.MapGet("discovery/reach/targets", (HttpRequest request, DataStore data) =>
        {
            IQueryCollection query = request.Query;
            Targets targets = data.Targets();
            Platform[] platforms = data.Platforms();
            bool daily = string.Equals(query["time"], "daily", StringComparison.OrdinalIgnoreCase);
            string[] regions = Values(query, "regions");
            string[] platformPaths = Values(query, "platforms")
                .Select(code => platforms.FirstOrDefault(p => p.Code == code)?.Path ?? code).ToArray();
            string[] categoryMedia = data.Categories()
                .Where(c => Values(query, "categories").Contains(c.Code)).SelectMany(c => c.Media).ToArray();
            Medium[] media = data.Media()
                .Where(m => platformPaths.Length == 0 || platformPaths.Contains(m.Platform))
                .Where(m => !query.ContainsKey("categories") || categoryMedia.Contains(m.FriendlyName))
                .Where(m => Holds(m.Name, query["searchTerm"]))
                .ToArray();

            // One table for the whole group, or one a region when the detailed view has several.
            bool perRegion = string.Equals(query["view"], "detailed", StringComparison.OrdinalIgnoreCase) && regions.Length > 1;
            TargetTableResult[] tables = (perRegion ? regions.Select(r => new[] { r }) : [regions])
                .Select(tableRegions => Table(query, tableRegions, targets, platforms, media, daily))
                .ToArray();

            var filter = Filter(query, regions, targets);
            PopulationCell[] population = targets.Population ?? [];
            return new SearchResult(
                [
                    new TargetReachHeader("Räckvidd", daily ? "Antal individer i målgruppen som nås en genomsnittlig dag." : "Antal individer i målgruppen som nås en genomsnittlig vecka.", false),
                    new TargetReachHeader("Räckvidd (%)", "Räckvidden som andel av målgruppen.", false)
                ],
                data.Periods().Single(p => p.Code == "REACH").Year.ToString(),
                data.Periods().Single(p => p.Code == "REACH").MonthName,
                [data.Source("REACH")],
                tables,
                new DemographicTableResult(
                    regions.Select(code => RegionRow(code, targets)).ToArray(),
                    data.Source("POPULATION"), data.Source("POPULATION"), data.Source("POPULATION"), data.Source("POPULATION")),
                filter.Population(population),
                data.Source("POPULATION"),
                filter.Population(population.Where(c => c.Gender == "g01")),
                filter.Population(population.Where(c => c.Gender == "g02")),
                targets.Genders
                    .SelectMany(g => filter.AgeIndexes.Select(i => new GenderAgePopulationResult(
                        g.Code == "g01" ? 1 : 0,
                        targets.Ages[i].Name,
                        (long)Math.Round(population.Where(c => c.Gender == g.Code && filter.Includes(c.Gender, c.Region))
                            .Sum(c => filter.Share(c.Region) * c.Ages[i])))))
                    .Where(p => p.Population > 0)
                    .ToArray());
        });
    }

    /// <summary>The rows of one table: each medium's reach in the group, ranked, sorted and cut to the page size.</summary>
    private static TargetTableResult Table(IQueryCollection query, string[] regions, Targets targets, Platform[] platforms, Medium[] media, bool daily)
    {
        TargetFilter filter = Filter(query, regions, targets);
        long population = filter.Population(targets.Population ?? []);
        var ranked = media
            .Select(m => (Medium: m, Reach: daily ? filter.Day(m) : filter.Week(m)))
            .OrderByDescending(r => r.Reach)
            .Select((r, index) => new TargetRowResult(
                r.Medium.Id,
                index + 1,
                r.Medium.IsGoldStandard,
                r.Medium.Name,
                r.Medium.MediaUrl,
                int.Parse(platforms.Single(p => p.Path == r.Medium.Platform).Code[1..]) - 1,
                daily ? "Dag" : "Vecka",
                [r.Reach.ToString("n0", Swedish), population == 0 ? "–" : (100.0 * r.Reach / population).ToString("0.0", Swedish)],
                r.Reach));

        string sortBy = query["sortBy"].ToString().ToLowerInvariant();
        Func<TargetRowResult, object> key = sortBy switch
        {
            "index" => row => row.Index,
            "medie" => row => row.MediaName,
            "platform" => row => row.PlatformType,
            _ => row => row.SortValue
        };
        bool ascending = string.Equals(query["sortDirection"], "Asc", StringComparison.OrdinalIgnoreCase);
        IEnumerable<TargetRowResult> rows = ascending ? ranked.OrderBy(key) : ranked.OrderByDescending(key);
        if (int.TryParse(query["size"], out int size))
        {
            rows = rows.Take(size);
        }

        string title = regions.Length == 0 ? "Hela Sverige" : string.Join(", ", regions.Select(code => RegionName(code, targets)));
        return new TargetTableResult(title, (int)(population / 10000), population, rows.ToArray());
    }

    /// <summary>The target group of the request, limited to the given regions.</summary>
    private static TargetFilter Filter(IQueryCollection query, string[] regions, Targets targets) => new(
        new QueryCollection(new Dictionary<string, StringValues>
        {
            ["gender"] = query["genders"],
            ["age"] = query["ages"],
            ["region"] = new StringValues(regions)
        }),
        targets);

    private static DemographicTableRowResult RegionRow(string code, Targets targets)
    {
        Municipality? municipality = targets.Municipalities?.FirstOrDefault(m => m.Code == code);
        TargetOption? region = targets.Regions.FirstOrDefault(r => r.Code == (municipality?.Region ?? code));
        double share = municipality?.Share ?? 1;
        long population = (long)Math.Round(share * (targets.Population ?? []).Where(c => c.Region == region?.Code).Sum(c => c.Ages.Sum()));
        return new DemographicTableRowResult(RegionName(code, targets), population, population,
            (long)Math.Round(share * (region?.Households ?? 0)), region?.AverageIncome ?? 0);
    }

    private static string RegionName(string code, Targets targets) =>
        targets.Municipalities?.FirstOrDefault(m => m.Code == code)?.Name
        ?? targets.Regions.FirstOrDefault(r => r.Code == code)?.Name
        ?? code;

    private static string[] Values(IQueryCollection query, string key) => query[key]
        .SelectMany(value => (value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        .ToArray();

    private static bool Holds(string text, string? term) =>
        string.IsNullOrWhiteSpace(term) || text.Contains(term.Trim(), StringComparison.OrdinalIgnoreCase);

    private static bool Chosen(string? chosen, string code) =>
        (chosen ?? "").Split(',').Contains(code, StringComparer.OrdinalIgnoreCase);
}
