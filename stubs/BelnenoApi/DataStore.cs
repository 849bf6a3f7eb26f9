// Stand-in for the Belneno backend REST API, which can't be had here.
// Reads the small JSON files in data/ (copied next to the binaries) on every request.
using System.Text.Json;

namespace BelnenoApi;

public record Medium(
    int Id,
    string Name,
    string FriendlyName,
    string Platform,
    string? Brand,
    int MediaTypeId,
    string Owner,
    bool IsGoldStandard,
    ReachCell[] Reach)
{
    /// <summary>The path the client puts after "basep/basefr/", e.g. "daily/morgonposten".</summary>
    public string MediaUrl => $"{Platform}/{FriendlyName}";
}

/// <summary>Reach of one gender in one region; Week and Day hold one figure per age group, in targets.json order.</summary>
public record ReachCell(string Gender, string Region, long[] Week, long[] Day);

public record Platform(string Code, string Path, string Name, bool TopList);

/// <summary>A content category and the media (by friendly name, on every platform) it holds.</summary>
public record Category(string Code, string[] Media);

public record TargetOption(string Code, string Name, long Households = 0, long AverageIncome = 0);

/// <summary>A municipality: its code starts with its region's, and Share is its part of the region's population.</summary>
public record Municipality(string Code, string Name, string Region, double Share);

/// <summary>Population of one gender in one region, one figure per age group.</summary>
public record PopulationCell(string Gender, string Region, long[] Ages);

public record Targets(TargetOption[] Genders, TargetOption[] Ages, TargetOption[] Regions,
    Municipality[]? Municipalities = null, PopulationCell[]? Population = null);

public record Period(string Code, string Source, int Year, string MonthName);

public record User(string Username, string Password);

public record PodcastData(Supplier[] Suppliers, Network[] Networks, Podcast[] Podcasts, PodNews[] News, PodMenu Menu);

public record Supplier(Guid Id, string Name, string Website, string Description);

/// <summary>A publicist; it belongs to one supplier.</summary>
public record Network(Guid Id, string Name, Guid SupplierId, string Website, string Description);

/// <summary>Rss names the podcast's feed file in data/; Frequency is its episodes a week (null: unknown).</summary>
public record Podcast(Guid Id, int ExternalId, string Name, Guid SupplierId, string Genre, PodcastWeek[] Weeks,
    Guid? NetworkId, bool IsCommercial, short? Frequency, string Rss);

public record PodcastWeek(int Year, int Week, long Reach, long Streams);

public record RadioData(Station[] Stations);

/// <summary>Type is a StationType name (Total, SR, Network, Station); ParentIds name the station's radio company.</summary>
public record Station(
    Guid Id,
    string Name,
    string Type,
    bool Commercial,
    Guid[] ParentIds,
    string? Description,
    string? LinkText,
    string? LinkUrl,
    StationWeek[] Weeks);

/// <summary>Percentages and shares are fractions, ReachDay is in thousands.</summary>
public record StationWeek(
    int Year,
    int Week,
    long? ReachDay,
    decimal? ReachDayPct,
    decimal? ReachWeekPct,
    decimal? MinutesByListeners,
    decimal? MinutesByAll,
    decimal? ShareTotal,
    decimal? ShareCommercial);

public record PodNews(Guid Id, string Title, string Summary, string HtmlText, string Author, DateTime PublishedOn);

/// <summary>The menu of the Poddindex pages (shape of Belneno.Shared's OverviewMenuDetailedResult).</summary>
public record PodMenu(PodMenuItem[] MenuItems);

public record PodMenuItem(string Name, string Url);

/// <summary>Weekly site traffic: a medium's base levels times a week's index times a unit's share.</summary>
public record TrafficData(TrafficUnit[] Units, TrafficSite[] Media, TrafficWeek[] Weeks);

public record TrafficUnit(string Name, double Share);

public record TrafficSite(string FriendlyName, string Platform, bool IsTSAssured, long PageViews, long UniqueBrowsers, long Visits);

/// <summary>Index holds one factor for page views, unique browsers and visits, in that order.</summary>
public record TrafficWeek(int Year, int Week, double[] Index);

public partial class DataStore
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
    {
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
    };

    private readonly string directory = Path.Combine(AppContext.BaseDirectory, "data");

    public Medium[] Media() => Load<Medium[]>("media.json");

    public Platform[] Platforms() => Load<Platform[]>("platforms.json");

    public Targets Targets() => Load<Targets>("targets.json");

    public Category[] Categories() => Load<Category[]>("categories.json");

    public Period[] Periods() => Load<Period[]>("periods.json");

    public string Source(string periodCode) => Periods().Single(p => p.Code == periodCode).Source;

    public User[] Users() => Load<User[]>("users.json");

    public PodcastData Podcasts() => Load<PodcastData>("podcasts.json");

    public Station[] Stations() => Load<RadioData>("stations.json").Stations;
    public string Text(string file) => File.ReadAllText(Path.Combine(directory, file));

    public TrafficData Traffic() => Load<TrafficData>("traffic.json");

    public Routes.Survey[] Surveys() => Load<Routes.Survey[]>("reach.json");

    public Routes.BaseData Bases() => Load<Routes.BaseData>("bases.json");

    public byte[] PlaceholderPng() => File.ReadAllBytes(Path.Combine(directory, "placeholder.png"));

    public T Load<T>(string file)
    {
        using FileStream stream = File.OpenRead(Path.Combine(directory, file));
        return JsonSerializer.Deserialize<T>(stream, Options)
            ?? throw new InvalidDataException($"{file} is empty");
    }
}
