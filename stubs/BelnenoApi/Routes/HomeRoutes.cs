// Stand-in for the Belneno backend REST API, which can't be had here.
// The start page's lists: the top media per platform and the brands' total reach.

namespace BelnenoApi.Routes;

/// <summary>Shapes of Belneno.Shared's HomeTopResult, TopListResult and TopListItem.</summary>
public record HomeTopResult(string Source, TopListResult[] TopLists);

public record TopListResult(string Title, string PlatformCode, TopListItem[] Items);

public record TopListItem(string Title, string SubTitle, string MediaUrl, long Reach);

/// <summary>Shapes of Belneno.Shared's HomeBrandResult, HomeBrandItemResult and HomeBrandResultPlatform.</summary>
public record HomeBrandResult(string Source, HomeBrandItemResult[] Items);

public record HomeBrandItemResult(
    int Id,
    string Name,
    int Ranking,
    bool IsGoldStandard,
    string ImageSrc,
    string ImageAlt,
    long WeekReach,
    long DayReach,
    string MediaUrl,
    HomeBrandResultPlatform[] Platforms);

public record HomeBrandResultPlatform(string Name, string MediaUrl, long? DayReach, long? WeekReach);

public static class HomeRoutes
{
    private const int TopListSize = 5;

    public static void MapHomeRoutes(this IEndpointRouteBuilder app)
    {
        // Optional query: gender, age, region (target group).
        app.MapGet("discovery/reach/toplists", (HttpRequest request, DataStore data) =>
        {
            Medium[] media = data.Media();
            var filter = new TargetFilter(request.Query, data.Targets());

            TopListResult[] lists = data.Platforms()
                .Where(platform => platform.TopList)
                .Select(platform => new TopListResult(
                    platform.Name,
                    platform.Code,
                    media.Where(m => m.Platform == platform.Path)
                        .Select(m => new TopListItem(m.Name, m.Owner, m.MediaUrl, filter.Week(m)))
                        .OrderByDescending(item => item.Reach)
                        .Take(TopListSize)
                        .ToArray()))
                .ToArray();

            return new HomeTopResult(data.Source("REACH"), lists);
        });

        // Query: view=detailed gives each brand's platforms their reach; time=daily (or sort=daily,
        // the key the client's query object also names) ranks by day instead of week reach.
        // Optional: gender, age, region (target group).
        app.MapGet("discovery/reach/brands", (HttpRequest request, DataStore data) =>
        {
            Medium[] media = data.Media();
            Platform[] platforms = data.Platforms();
            var filter = new TargetFilter(request.Query, data.Targets());
            bool detailed = string.Equals(request.Query["view"], "detailed", StringComparison.OrdinalIgnoreCase);
            string? time = request.Query.ContainsKey("time") ? request.Query["time"] : request.Query["sort"];
            bool daily = string.Equals(time, "daily", StringComparison.OrdinalIgnoreCase);
            string images = $"{request.Scheme}://{request.Host}/Api/Pictures/MediaLogotype?mediaId=";

            HomeBrandItemResult[] items = media
                .Where(m => m.Platform == "brand")
                .Select(brand => (brand, week: filter.Week(brand), day: filter.Day(brand)))
                .OrderByDescending(b => daily ? b.day : b.week)
                .Select((b, index) => new HomeBrandItemResult(
                    b.brand.Id,
                    b.brand.Name,
                    index + 1,
                    b.brand.IsGoldStandard,
                    images + b.brand.Id,
                    $"{b.brand.Name} logotyp",
                    b.week,
                    b.day,
                    b.brand.MediaUrl,
                    // One row per platform: the brand's first medium on it.
                    media.Where(m => m.Brand == b.brand.FriendlyName)
                        .DistinctBy(m => m.Platform)
                        .OrderBy(m => Array.FindIndex(platforms, p => p.Path == m.Platform))
                        .Select(m => new HomeBrandResultPlatform(
                            platforms.Single(p => p.Path == m.Platform).Name,
                            $"brand/{b.brand.FriendlyName}/{m.Platform}/{m.FriendlyName}/basics",
                            detailed ? filter.Day(m) : null,
                            detailed ? filter.Week(m) : null))
                        .ToArray()))
                .ToArray();

            return new HomeBrandResult(data.Source("REACH"), items);
        });
    }
}
