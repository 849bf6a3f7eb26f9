// Stand-in for the Belneno backend REST API, which can't be had here.
// The overview pages: the menu of a medium and its base, media links, the print basics of a
// medium, its gender, age, advertiser and circulation charts, the municipality heatmap and the
// editorial schedules (catalog host). A medium the data does not hold answers 404.
using System.Globalization;
using Microsoft.Extensions.Primitives;

namespace BelnenoApi.Routes;

/// <summary>Shape of Belneno.Shared's OverviewMenuDetailedResult.</summary>
public record OverviewMenuDetailedResult(int BaseId, string BaseName, string BaseCode, int MediaId, string MediaName,
    string MediaCode, string ImageSrc, string ImageAlt, MenuItem[] MenuItems, MenuItem[] SubMenuItems);

public record MediaMetaResult(string FriendlyMediaName, string FriendlyMediaType);

/// <summary>Shapes of Belneno.Shared's DoughnutChartResult, HBarChartResult, PieChartResult and HeatmapItemResult.</summary>
public record DoughnutChartResult(DoughnutChartResultDatapoint[] DataPoints);

public record DoughnutChartResultDatapoint(string MediaName, string SurveyName, string QuestionName, string OptionName,
    int Reach, int TotalReach, double ReachPct);

public record HBarChartResult(PrintAdvertiser[] ExpenseChartDataPoints);

public record PieChartResult(PieChartResultDatapoint[] DataPoints);

public record PieChartResultDatapoint(string MediaName, int Year, string Order, string Type, long Value);

public record HeatmapItemResult(string RegionCode, string Value, string ValueName);

/// <summary>Shape of Belneno.Shared's PrintBasicsResult, as far as the client reads it.</summary>
public record PrintBasicsResult(
    int MediaId,
    string MediaName,
    int MediaType,
    int CustomerRoles,
    bool IsGoldStandard,
    List<Period> CurrentPeriods,
    object[]? Comments,
    PrintContact[]? Contacts,
    object Audit,
    object[] InPackages,
    object Media,
    SesameItem[] SesameInterests,
    SesameItem[]? FilteredSesameInterests,
    SesameItem[] SesameSpending,
    SesameItem[]? FilteredSesameSpending,
    string SesameInterestsSource,
    string SesameSpendingSource,
    object? TargetMediaText,
    object? SubjectMediaText,
    object? OrganMediaText,
    string? Frequency,
    string? PublishingDays,
    bool? MemberTU,
    bool? MemberST,
    bool? MemberGF,
    object? DailyCategory,
    object? PeriodicalCategory);

public record SesameItem(string Name, float Index, float Value);

public record AuditItem(string Item1, string Item2);

/// <summary>Shapes of Belneno.Shared's EditorialSchedulesResult and EditorialViewModel.</summary>
public record EditorialSchedulesResult(object[] EditorialSchedules, OrderText[] MediaTexts);

public record EditorialViewModel(int MediaId, string Section, string Region, string Year, BookingRule[] BookingRules, Edition[] Editions);

public static class OverviewRoutes
{
    private static readonly CultureInfo Swedish = CultureInfo.GetCultureInfo("sv-SE");

    public static void MapOverviewRoutes(this IEndpointRouteBuilder app)
    {
        // The menu of the overview pages. The client leaves out the base segments when they are
        // "basep"/"basefr"; the base is then the medium's brand, or the medium itself.
        app.MapGet("menus/{mediaPlatform}/{mediaFriendly}", (string mediaPlatform, string mediaFriendly, DataStore data) =>
            Menu(data, null, null, mediaPlatform, mediaFriendly));
        app.MapGet("menus/{basePlatform}/{baseFriendly}/{mediaPlatform}/{mediaFriendly}",
            (string basePlatform, string baseFriendly, string mediaPlatform, string mediaFriendly, DataStore data) =>
                Menu(data, basePlatform, baseFriendly, mediaPlatform, mediaFriendly));

        // The friendly name and platform of a medium, for links to its basics page.
        app.MapGet("menus/meta/{id:int}", (int id, DataStore data) =>
            data.Media().FirstOrDefault(m => m.Id == id) is { } m
                ? Results.Ok(new MediaMetaResult(m.FriendlyName, m.Platform))
                : Results.NotFound());

        // Query: genders, ages, regions (the target group of the filtered tables).
        app.MapGet("basics/print/{friendly}/{platform}", (string friendly, string platform, HttpRequest request, DataStore data) =>
            Find(data, friendly, platform) is { } medium ? Results.Ok(PrintBasics(data, medium, request.Query)) : Results.NotFound());

        // Query: friendlyMediaName, platform, time; the filtered chart adds genders, ages, regions.
        // Without a target group: each gender's reach of the medium's total reach. With one: each
        // gender's reach within the group, of the group's population. A medium without reach cells has no reach.
        app.MapGet("charts/genderBar", (HttpRequest request, DataStore data) => Chart(request, data, (medium, filter, figures) =>
            data.Targets().Genders.Where(_ => medium.Reach.Length > 0)
                .Select(g => (g.Name, Reach: Reach(medium, filter, figures, g.Code, filter.AgeIndexes)))));

        // The same for the age groups of the target group (all of them without one), in percent
        // of that total (TotalReach 100): the client draws these on a 0–100 axis.
        app.MapGet("charts/questionBar", (HttpRequest request, DataStore data) => Chart(request, data, (medium, filter, figures) =>
            filter.AgeIndexes.Select(i => (data.Targets().Ages[i].Name, Reach: Reach(medium, filter, figures, null, [i]))), inPercent: true));

        // Query: friendlyMediaName, platform. The medium's ten largest advertisers.
        app.MapGet("charts/ExpenseBarChart", (string friendlyMediaName, string platform, DataStore data) =>
            Find(data, friendlyMediaName, platform) is { } medium
                ? Results.Ok(new HBarChartResult((Facts(data, medium)?.Advertisers ?? []).OrderByDescending(a => a.Value).Take(10).ToArray()))
                : Results.NotFound());

        // Query: friendlyMediaName, platform, optional FromYear and ToYear. Copies by year and type.
        app.MapGet("charts/CirculationArea", (string friendlyMediaName, string platform, int? fromYear, int? toYear, DataStore data) =>
            Find(data, friendlyMediaName, platform) is { } medium
                ? Results.Ok(new PieChartResult((Facts(data, medium)?.Circulation ?? [])
                    .SelectMany(s => s.Values.Select((value, i) => new PieChartResultDatapoint(medium.Name, s.FromYear + i, s.Order, s.Type, value)))
                    .Where(p => p.Year >= (fromYear ?? int.MinValue) && p.Year <= (toYear ?? int.MaxValue))
                    .ToArray()))
                : Results.NotFound());

        // Query: mediaId, genders, ages (the heatmap host's other parameters are not used). Each
        // municipality's value is the medium's weekly reach in percent of its region's population,
        // within the target group's genders and ages. An unknown medium (the client asks for 0 when
        // it has no medium or no coverage rows) has no municipalities.
        app.MapGet("Api/Map/MapSingleResult", (int mediaId, HttpRequest request, DataStore data) =>
        {
            Targets targets = data.Targets();
            if (data.Media().FirstOrDefault(m => m.Id == mediaId) is not { } medium)
            {
                return Results.Ok(Array.Empty<HeatmapItemResult>());
            }

            return Results.Ok((targets.Municipalities ?? []).Select(m =>
            {
                var filter = Group(request.Query, targets, new StringValues(m.Code));
                long population = filter.Population(targets.Population ?? []);
                string value = population == 0 ? "" : Math.Round(100.0 * filter.Week(medium) / population).ToString(CultureInfo.InvariantCulture);
                return new HeatmapItemResult(m.Code[3..], value, m.Name);
            }));
        });

        // The catalog host: a medium's editorial schedules and its ordering texts, then one schedule.
        app.MapGet("Advertising/Print/EditorialSchedules/{mediaId:int}", (int mediaId, DataStore data) =>
            data.Media().FirstOrDefault(m => m.Id == mediaId) is { } medium
                ? Results.Ok(new EditorialSchedulesResult(
                    (Facts(data, medium)?.EditorialSchedules ?? []).Select(s => new { s.Id, s.Name }).ToArray<object>(),
                    Facts(data, medium)?.OrderTexts ?? []))
                : Results.NotFound());

        app.MapGet("Advertising/Print/Editorial/{id:int}", (int id, DataStore data) =>
            data.Print().SelectMany(p => (p.EditorialSchedules ?? []).Select(s => (p.Id, Schedule: s)))
                .FirstOrDefault(x => x.Schedule.Id == id) is { Schedule: not null } found
                ? Results.Ok(new EditorialViewModel(found.Id, found.Schedule.Section, found.Schedule.Region, found.Schedule.Year,
                    found.Schedule.BookingRules, found.Schedule.Editions))
                : Results.NotFound());
    }

    private static IResult Menu(DataStore data, string? basePlatform, string? baseFriendly, string mediaPlatform, string mediaFriendly)
    {
        Medium[] media = data.Media();
        Platform[] platforms = data.Platforms();
        Medium? medium = media.FirstOrDefault(m => m.Platform == mediaPlatform.Replace("-grid", "") && m.FriendlyName == mediaFriendly);
        Medium? baseMedium = basePlatform is null
            ? media.FirstOrDefault(m => m.Platform == "brand" && m.FriendlyName == medium?.Brand) ?? medium
            : media.FirstOrDefault(m => m.Platform == basePlatform && m.FriendlyName == baseFriendly);
        // The infographics page and a grid are platforms of the base itself.
        medium ??= mediaPlatform == "infographics" || mediaPlatform.EndsWith("-grid") ? baseMedium : null;
        if (medium is null || baseMedium is null)
        {
            return Results.NotFound();
        }

        string basePath = basePlatform is not null ? $"{basePlatform}/{baseFriendly}"
            : baseMedium.Platform == "brand" ? $"brand/{baseMedium.FriendlyName}" : "basep/basefr";
        string pagePath = $"{basePlatform ?? "basep"}/{baseFriendly ?? "basefr"}/{mediaPlatform}/{mediaFriendly}";

        // The base's platforms: the base and, for a brand, its media, in platforms.json order.
        MenuItem[] menuItems = media
            .Where(m => m.Id == baseMedium.Id || (baseMedium.Platform == "brand" && m.Brand == baseMedium.FriendlyName && m.Platform != "brand"))
            .OrderBy(m => Array.FindIndex(platforms, p => p.Path == m.Platform))
            .Select(m => new MenuItem(m.Platform, $"{basePath}/{m.Platform}/{m.FriendlyName}/basics"))
            .ToArray();
        MenuItem[] tabs = data.Tabs().GetValueOrDefault(mediaPlatform, data.Tabs().GetValueOrDefault(medium.Platform, []))
            .Select(tab => new MenuItem(tab, $"{pagePath}/{tab}"))
            .ToArray();

        return Results.Ok(new OverviewMenuDetailedResult(baseMedium.Id, baseMedium.Name, baseMedium.Id.ToString(), medium.Id, medium.Name,
            medium.Id.ToString(), $"Api/Pictures/MediaLogotype?mediaId={baseMedium.Id}", $"{baseMedium.Name} logotyp", menuItems, tabs));
    }

    internal static PrintBasicsResult PrintBasics(DataStore data, Medium medium, IQueryCollection query)
    {
        Targets targets = data.Targets();
        PrintFacts? facts = Facts(data, medium);
        ConsumerData consumer = data.Consumer();
        TargetFilter all = Group(new QueryCollection(), targets, default);
        TargetFilter group = Group(query, targets, query["regions"]);
        bool grouped = query.ContainsKey("genders") || query.ContainsKey("ages") || query.ContainsKey("regions");
        Period reach = data.Periods().Single(p => p.Code == "REACH");

        // The year's copies of all types, and as a share of the households of the home region.
        int? year = facts?.Circulation?.Max(s => s.FromYear + s.Values.Length - 1);
        long copies = facts?.Circulation?.Where(s => year < s.FromYear + s.Values.Length).Sum(s => s.Values[year!.Value - s.FromYear]) ?? 0;
        Municipality? home = targets.Municipalities?.FirstOrDefault(m => m.Code == facts?.Municipality);
        long households = (long)((home?.Share ?? 0) * (targets.Regions.FirstOrDefault(r => r.Code == home?.Region)?.Households ?? 0));
        var category = facts?.Categories is { } names
            ? new { Name = "Kategori", ChildCategories = names.Select(n => new { Name = n, ChildCategories = Array.Empty<object>() }).ToArray() }
            : null;

        return new PrintBasicsResult(
            medium.Id,
            medium.Name,
            medium.MediaTypeId,
            1,
            medium.IsGoldStandard,
            data.Periods().ToList(),
            facts?.Comments?.Select(c => (object)new
            {
                c.Code, c.TypeName, c.Text,
                ValidFrom = $"/Date({new DateTimeOffset(c.ValidFrom, TimeSpan.Zero).ToUnixTimeMilliseconds()})/",
                ValidTo = c.ValidTo is { } validTo ? $"/Date({new DateTimeOffset(validTo, TimeSpan.Zero).ToUnixTimeMilliseconds()})/" : null
            }).ToArray(),
            facts?.Contacts,
            new
            {
                MunicipalityName = home?.Name,
                Circulations = year is null ? [] : new[] { new AuditItem($"Upplaga {year}", copies.ToString("n0", Swedish)) },
                Coverage = households == 0 ? [] : new[] { new AuditItem($"Hushållstäckning {year}", $"{100.0 * copies / households:0.0} %".Replace('.', ',')) },
                Reach = new[] { new AuditItem($"Räckvidd {reach.Year}", all.Week(medium).ToString("n0", Swedish)) }
            },
            (facts?.Packages ?? []).Select(id => data.Media().First(m => m.Id == id)).Select(m => (object)new { m.Id, m.Name }).ToArray(),
            new { Code = medium.Id.ToString(), facts?.Founded, facts?.HomePage, medium.Id, medium.MediaTypeId, medium.Name },
            Sesame(consumer.Interests, medium, all, targets, interest: true),
            grouped ? Sesame(consumer.Interests, medium, group, targets, interest: true) : null,
            Sesame(consumer.Spending, medium, all, targets, interest: false),
            grouped ? Sesame(consumer.Spending, medium, group, targets, interest: false) : null,
            consumer.InterestsSource,
            consumer.SpendingSource,
            Text(facts?.TargetText),
            Text(facts?.SubjectText),
            Text(facts?.OrganText),
            facts?.Frequency,
            facts?.PublishingDays,
            facts?.MemberTU,
            facts?.MemberST,
            facts?.MemberGF,
            medium.Platform == "daily" ? category : null,
            medium.Platform == "daily" ? null : category);
    }

    /// <summary>
    /// The ten interests (or spendings) with the highest index in the medium's weekly audience
    /// within the filter. Interests: the audience in thousands who hold it, index against the
    /// population's share. Spending: kr a year a person, index against the population's.
    /// </summary>
    private static SesameItem[] Sesame(ConsumerItem[] items, Medium medium, TargetFilter filter, Targets targets, bool interest)
    {
        var audience = medium.Reach.Where(c => filter.Includes(c.Gender, c.Region))
            .SelectMany(c => filter.AgeIndexes.Select(i => (c.Gender, Age: i, Count: filter.Share(c.Region) * c.Week[i])));
        var population = (targets.Population ?? []).SelectMany(c => c.Ages.Select((count, i) => (c.Gender, Age: i, Count: (double)count)));
        double total = audience.Sum(a => a.Count);
        if (total == 0)
        {
            return [];
        }

        return items.Select(item =>
            {
                double Sum(IEnumerable<(string Gender, int Age, double Count)> cells) => cells.Sum(c => c.Count * item.ByGender[c.Gender][c.Age]);
                double mean = Sum(audience) / total;
                double index = 100 * mean / (Sum(population) / population.Sum(p => p.Count));
                return new SesameItem(item.Name, (float)Math.Round(index), (float)Math.Round(interest ? mean * total / 100 / 1000 : mean));
            })
            .OrderByDescending(s => s.Index)
            .Take(10)
            .ToArray();
    }

    /// <summary>
    /// A gender or age chart of the medium the query names: each option's reach from the given
    /// function, of the medium's total reach or (with a target group) of the group's population;
    /// inPercent gives the reach in percent of that total.
    /// </summary>
    private static IResult Chart(HttpRequest request, DataStore data,
        Func<Medium, TargetFilter, Func<ReachCell, long[]>, IEnumerable<(string Name, double Reach)>> options, bool inPercent = false)
    {
        IQueryCollection query = request.Query;
        if (Find(data, query["friendlyMediaName"], query["platform"]) is not { } medium)
        {
            return Results.NotFound();
        }

        Targets targets = data.Targets();
        TargetFilter filter = Group(query, targets, query["regions"]);
        // The filtered charts send time twice (with the sidebar's filters again): the first counts.
        Func<ReachCell, long[]> figures = string.Equals(query["time"].FirstOrDefault(), "daily", StringComparison.OrdinalIgnoreCase) ? c => c.Day : c => c.Week;
        bool grouped = query.ContainsKey("genders") || query.ContainsKey("ages") || query.ContainsKey("regions");
        long total = grouped ? filter.Population(targets.Population ?? []) : (long)Reach(medium, filter, figures, null, filter.AgeIndexes);
        string source = data.Source("REACH");

        return Results.Ok(new DoughnutChartResult(options(medium, filter, figures)
            .Select(o => (o.Name, o.Reach, Pct: total == 0 ? 0 : 100 * o.Reach / total))
            .Select(o => new DoughnutChartResultDatapoint(medium.Name, source, "Räckvidd", o.Name,
                (int)Math.Round(inPercent ? o.Pct : o.Reach), inPercent ? 100 : (int)total, o.Pct))
            .ToArray()));
    }

    /// <summary>The medium's reach in the filter, limited to one gender (or all) and the given age groups.</summary>
    private static double Reach(Medium medium, TargetFilter filter, Func<ReachCell, long[]> figures, string? gender, IEnumerable<int> ages) => medium.Reach
        .Where(c => (gender is null || c.Gender == gender) && filter.Includes(c.Gender, c.Region))
        .Sum(c => filter.Share(c.Region) * ages.Sum(i => figures(c)[i]));

    /// <summary>The target group of the client's body request (plural keys), with the given region codes.</summary>
    internal static TargetFilter Group(IQueryCollection query, Targets targets, StringValues regions) => new(
        new QueryCollection(new Dictionary<string, StringValues>
        {
            ["gender"] = query["genders"],
            ["age"] = query["ages"],
            ["region"] = regions
        }),
        targets);

    private static Medium? Find(DataStore data, string? friendly, string? platform) =>
        friendly is null || platform is null ? null : data.Media().Find(friendly, platform.Replace("-grid", ""));

    private static PrintFacts? Facts(DataStore data, Medium medium) => data.Print().FirstOrDefault(p => p.Id == medium.Id);

    private static object? Text(string? text) => text is null ? null : new { Text = text };
}
