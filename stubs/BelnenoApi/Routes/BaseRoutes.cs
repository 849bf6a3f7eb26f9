// Stand-in for the Belneno backend REST API, which can't be had here.
// Bases (brand, owner, package, media house, total digital): their basics with the audit table of their
// media, one audit row's figures, a base's media on one platform (grid) and its print media (infographics).
using System.Globalization;
using Microsoft.Extensions.Primitives;

namespace BelnenoApi.Routes;

/// <summary>data/bases.json.</summary>
public record BaseData(Dictionary<string, string[]> Members, BaseContact[] Contacts, string DigitalSource, string SesameSource,
    BaseInterest[] Interests, BaseSpending[] Spending);

/// <summary>Also the shape of Belneno.Shared's BaseContact (Owner and Website are extra).</summary>
public record BaseContact(string Owner, string Website, string Address, string PostalCode, string City, string VisitingAddress,
    string VisitingCity, string Phone, string Email);

public record BaseInterest(string Name, double[] Shares);

public record BaseSpending(string Name, double[] Amounts);

/// <summary>Shapes of Belneno.Shared's BaseBasicsResult, KPI, Message, AuditTable (columns, rows, cells) and SesameItem.</summary>
public record BaseBasicsResult(int MediaId, string MediaName, bool IsGoldStandard, BaseContact[] Contacts, BaseKpi[] KPIs,
    BaseMessage[] Messages, BaseAuditTable AuditTable, BaseSesameItem[] SesameInterests, BaseSesameItem[]? FilteredSesameInterests,
    string SesameInterestsSource, BaseSesameItem[] SesameSpending, BaseSesameItem[]? FilteredSesameSpending, string SesameSpendingSource);

public record BaseKpi(int MediaId, string Label, long Value, string Source);

public record BaseMessage(string Header, string Text, string? ClickUrl);

public record BaseAuditTable(BaseAuditColumn[] AuditColumns, BaseAuditRow[] AuditRows);

public record BaseAuditColumn(string Group, string Label, string Source);

public record BaseAuditRow(int MediaId, string MediaName, int MediaTypeId, string? ClickUrl, string Label, BaseAuditCell[] AuditCells,
    BaseTopValue[] TopValues);

public record BaseAuditCell(string Text);

public record BaseTopValue(string Name, long Value);

public record BaseSesameItem(string Name, double Value, double Index);

/// <summary>Shapes of Belneno.Shared's AuditRowResult and AuditChainResult.</summary>
public record BaseAuditRowResult(BaseAuditChain[] AuditResult);

public record BaseAuditChain(string Chain, long[] Times);

/// <summary>Shape of Belneno.Shared's GridResult.</summary>
public record GridTile(int MediaId, string Title, string Type, string Url, string CoverAlt, bool NoReport);

/// <summary>Shape of Belneno.Shared's MediaResult.</summary>
public record BaseMediaResult(int Id, int MediaTypeId, string Name);

public static class BaseRoutes
{
    private const string BasePlatforms = "^(brand|owner|package|media-house|total-digital)$";
    private static readonly string[] Print = ["daily", "magazine"];
    private static readonly string[] Digital = ["desktop", "mobile", "mobile-app"];
    private static readonly CultureInfo Swedish = CultureInfo.GetCultureInfo("sv-SE");

    /// <summary>
    /// A medium by platform and by friendly name, or by its name with hyphens for spaces (the form the
    /// infographics page sends, e.g. "Dagens-Affärer"); case is ignored.
    /// </summary>
    public static Medium? Find(this Medium[] media, string name, string platform) => media.FirstOrDefault(m =>
        m.Platform.Equals(platform, StringComparison.OrdinalIgnoreCase)
        && (m.FriendlyName.Equals(name, StringComparison.OrdinalIgnoreCase) || m.Name.Replace(' ', '-').Equals(name, StringComparison.OrdinalIgnoreCase)));

    public static void MapBaseRoutes(this IEndpointRouteBuilder app)
    {
        // Query: time (daily gives the digital rows day reach), genders, ages, regions (target group).
        app.MapGet($"basics/{{friendly}}/{{platform:regex({BasePlatforms})}}", (string friendly, string platform, HttpRequest request, DataStore data) =>
        {
            Medium[] media = data.Media();
            BaseData bases = data.Bases();
            if (media.Find(friendly, platform) is not { } medium)
            {
                return Results.NotFound();
            }

            TargetFilter all = new(new QueryCollection(), data.Targets());
            TargetFilter filter = Filter(request.Query, data.Targets());
            // The client may send time twice (its own parameter and the query object's).
            bool daily = request.Query["time"].Contains("daily", StringComparer.OrdinalIgnoreCase);
            string reachSource = data.Source("REACH");
            Medium[] descendants = Descendants(medium, media, bases).ToArray();
            Medium[] digital = descendants.Where(m => m.Platform == "total-digital").ToArray() is { Length: > 0 } totals
                ? totals
                : descendants.Where(m => Digital.Contains(m.Platform)).ToArray();
            Medium? owner = media.FirstOrDefault(m => m.Platform == "owner" && m.Name == medium.Owner);
            Medium? house = media.FirstOrDefault(m => m.Platform == "media-house" && Children(m, media, bases).Any(c => c.Id == medium.Id));
            BaseContact[] contacts = bases.Contacts.Where(c => c.Owner == medium.Owner).ToArray();

            // A link that starts with "Basics/" is one the client shows as text.
            BaseMessage?[] messages =
            [
                medium.Platform == "owner" ? null : new("Ägs av", medium.Owner, owner is null ? "Basics/" : $"basep/basefr/{owner.MediaUrl}/basics"),
                house is null ? null : new("Är en del av", $"{house.Name} (mediehus)", $"basep/basefr/{house.MediaUrl}/basics"),
                contacts.FirstOrDefault() is { } contact ? new("Hemsida", contact.Website, null) : null,
            ];
            BaseKpi[] kpis =
            [
                new(medium.Id, "Totalräckvidd", filter.Week(medium), medium.Platform == "total-digital" ? bases.DigitalSource : reachSource),
                .. descendants.Where(m => Print.Contains(m.Platform) && m.Reach.Length > 0).Select(m => new BaseKpi(m.Id, $"Räckvidd {m.Name} (print)", filter.Week(m), reachSource)),
                .. digital.Select(m => new BaseKpi(m.Id, $"Räckvidd {m.Name} (digitalt)", daily ? filter.Day(m) : filter.Week(m), bases.DigitalSource)),
            ];
            BaseAuditTable audit = new(
                [new("Räckvidd", "Vecka", reachSource), new("Räckvidd", "Dag", reachSource), new("Medium", "Plattform", "")],
                Children(medium, media, bases).Select(c => new BaseAuditRow(
                    c.Id,
                    c.Name,
                    c.MediaTypeId,
                    c.Reach.Length == 0 ? null : BasicsUrl(medium, c),
                    c.MediaUrl,
                    [new(filter.Week(c).ToString("n0", Swedish)), new(filter.Day(c).ToString("n0", Swedish)), new(PlatformName(c, data))],
                    [new("Vecka", filter.Week(c)), new("Dag", filter.Day(c))])).ToArray());

            bool targeted = new[] { "genders", "ages", "regions" }.Any(request.Query.ContainsKey);
            Targets targets = data.Targets();
            return Results.Ok(new BaseBasicsResult(
                medium.Id,
                medium.Name,
                medium.IsGoldStandard,
                contacts,
                kpis,
                messages.OfType<BaseMessage>().ToArray(),
                audit,
                Interests(medium, all, targets, bases),
                targeted ? Interests(medium, filter, targets, bases) : null,
                bases.SesameSource,
                Spending(medium, all, targets, bases),
                targeted ? Spending(medium, filter, targets, bases) : null,
                bases.SesameSource));
        });

        // Query: channel (an audit row's label: the medium's "platform/friendlyName"), genders, ages, regions.
        app.MapGet($"audit/{{friendly}}/{{platform:regex({BasePlatforms})}}", (string friendly, string platform, string? channel, HttpRequest request, DataStore data) =>
        {
            Medium[] media = data.Media();
            if (media.Find(friendly, platform) is null || media.FirstOrDefault(m => m.MediaUrl == channel) is not { } medium)
            {
                return Results.NotFound();
            }

            TargetFilter filter = Filter(request.Query, data.Targets());
            return Results.Ok(new BaseAuditRowResult([new("Vecka", [filter.Week(medium)]), new("Dag", [filter.Day(medium)])]));
        });

        // A base's media on one platform ("medias": all of them; "mobileapp" is "mobile-app"); a medium
        // without reach figures has no report.
        app.MapGet("grids/{name}/{basePlatform}/{platform}", (string name, string basePlatform, string platform, DataStore data) =>
        {
            Medium[] media = data.Media();
            if (media.Find(name, basePlatform) is not { } medium)
            {
                return Results.NotFound();
            }

            string path = platform == "mobileapp" ? "mobile-app" : platform;
            return Results.Ok(Descendants(medium, media, data.Bases())
                .Where(m => path == "medias" || m.Platform == path)
                .Select(m => new GridTile(m.Id, m.Name, PlatformName(m, data), BasicsUrl(medium, m), $"{m.Name} omslag", m.Reach.Length == 0)));
        });

        // The print media of a base that have reach figures.
        app.MapGet("infographics/{name}/{basePlatform}", (string name, string basePlatform, DataStore data) =>
        {
            Medium[] media = data.Media();
            return media.Find(name, basePlatform) is { } medium
                ? Results.Ok(Descendants(medium, media, data.Bases())
                    .Where(m => Print.Contains(m.Platform) && m.Reach.Length > 0)
                    .Select(m => new BaseMediaResult(m.Id, m.MediaTypeId, m.Name)))
                : Results.NotFound();
        });
    }

    /// <summary>The media a base holds directly (see data/bases.json).</summary>
    private static IEnumerable<Medium> Children(Medium medium, Medium[] media, BaseData bases) =>
        bases.Members.TryGetValue(medium.MediaUrl, out string[]? urls)
            ? urls.Select(url => media.Single(m => m.MediaUrl == url))
            : medium.Platform switch
            {
                "brand" => media.Where(m => m.Brand == medium.FriendlyName && m.Id != medium.Id),
                "total-digital" => media.Where(m => m.Brand != null && m.Brand == medium.Brand && Digital.Contains(m.Platform)),
                "owner" => media.Where(m => m.Platform == "media-house" && m.Owner == medium.Name),
                _ => [],
            };

    internal static IEnumerable<Medium> Descendants(Medium medium, Medium[] media, BaseData bases) => Children(medium, media, bases)
        .SelectMany(child => Descendants(child, media, bases).Prepend(child))
        .DistinctBy(m => m.Id);

    /// <summary>A base below another opens its own basics page; other media open theirs within the base.</summary>
    private static string BasicsUrl(Medium parent, Medium child) => System.Text.RegularExpressions.Regex.IsMatch(child.Platform, BasePlatforms)
        ? $"basep/basefr/{child.MediaUrl}/basics"
        : $"{parent.MediaUrl}/{child.MediaUrl}/basics";

    private static string PlatformName(Medium medium, DataStore data) => data.Platforms().Single(p => p.Path == medium.Platform).Name;

    /// <summary>The target group of the client's query, which names its lists in the plural.</summary>
    private static TargetFilter Filter(IQueryCollection query, Targets targets) => new(
        new QueryCollection(new Dictionary<string, StringValues>
        {
            ["gender"] = query["genders"],
            ["age"] = query["ages"],
            ["region"] = query["regions"],
        }),
        targets);

    /// <summary>Reached people (of the medium's cells) and the population, per age group, in the target group.</summary>
    private static (double[] Reached, double[] Population) AgeSums(Medium medium, TargetFilter filter, Targets targets)
    {
        double[] Sum(IEnumerable<(string Gender, string Region, long[] Figures)> cells) => Enumerable.Range(0, targets.Ages.Length)
            .Select(i => filter.AgeIndexes.Contains(i)
                ? cells.Where(c => filter.Includes(c.Gender, c.Region)).Sum(c => filter.Share(c.Region) * c.Figures[i])
                : 0)
            .ToArray();
        return (Sum(medium.Reach.Select(c => (c.Gender, c.Region, c.Week))), Sum((targets.Population ?? []).Select(c => (c.Gender, c.Region, c.Ages))));
    }

    /// <summary>The interested readers (in thousands) and their index against the population: top 10 by index.</summary>
    private static BaseSesameItem[] Interests(Medium medium, TargetFilter filter, Targets targets, BaseData bases)
    {
        (double[] reached, double[] population) = AgeSums(medium, filter, targets);
        return bases.Interests
            .Select(x => (x.Name, Readers: Dot(reached, x.Shares), Share: Dot(reached, x.Shares) / reached.Sum(), PopulationShare: Dot(population, x.Shares) / population.Sum()))
            .Select(x => new BaseSesameItem(x.Name, Math.Round(x.Readers / 1000), Math.Round(100 * x.Share / x.PopulationShare)))
            .Where(x => !double.IsNaN(x.Index))
            .OrderByDescending(x => x.Index)
            .Take(10)
            .ToArray();
    }

    /// <summary>The readers' average spending a year (kronor) and its index against the population: top 10 by index.</summary>
    private static BaseSesameItem[] Spending(Medium medium, TargetFilter filter, Targets targets, BaseData bases)
    {
        (double[] reached, double[] population) = AgeSums(medium, filter, targets);
        return bases.Spending
            .Select(x => (x.Name, Amount: Dot(reached, x.Amounts) / reached.Sum(), PopulationAmount: Dot(population, x.Amounts) / population.Sum()))
            .Select(x => new BaseSesameItem(x.Name, Math.Round(x.Amount), Math.Round(100 * x.Amount / x.PopulationAmount)))
            .Where(x => !double.IsNaN(x.Index))
            .OrderByDescending(x => x.Index)
            .Take(10)
            .ToArray();
    }

    private static double Dot(double[] a, double[] b) => a.Zip(b, (x, y) => x * y).Sum();
}
