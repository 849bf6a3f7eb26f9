// Stand-in for the Belneno backend REST API, which can't be had here.
// Poddindex routes: the current period, the weekly rows (ranked, sorted, paged) and their CSV, the
// lists the filters offer, search, details of podcasts, suppliers and networks, weekly chart
// figures, news and the menu. Logos and images are in MapPodcastImageRoutes (anonymous).
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Web;

namespace BelnenoApi.Routes;

/// <summary>Shape of Belneno.Shared's PodPeriodResult.</summary>
public record PodPeriodResult(int Year, int Week);

/// <summary>Shape of Belneno.Shared's PodTargetRowResult: one podcast in one week.</summary>
public record PodTargetRow(int ExternalPodcastId, int Index, int Year, int Week, bool IsCommercial,
    Guid SupplierId, string SupplierName, Guid? NetworkId, string? NetworkName, Guid PodcastId, string? PodcastName,
    long Reach, decimal ReachPercentage, long Streams, decimal StreamsPercentage, short? PodcastFrequency);

/// <summary>Shape of Belneno.Shared's PagedResult: the page links are absolute URIs.</summary>
public record PagedResult<T>(IEnumerable<T> Items, int CurrentPage, List<Uri> IndexPages, Uri FirstPage, Uri LastPage);

/// <summary>Shapes of Belneno.Shared's PodResult, PodSupplierResult, PodNetworkResult and FileResult.</summary>
public record PodResult(string RssFeedXml, string RssFeedUrl, string PodcastName, Guid SupplierId, string SupplierName,
    Guid? NetworkId, string? NetworkName, string Genre);

public record PodSupplierResult(Guid SupplierId, string SupplierName, string Website, string Description);

public record PodNetworkResult(Guid NetworkId, string NetworkName, string Website, string Description);

public record FileResult(byte[] FileContents, string ContentType, string FileDownloadName);

/// <summary>
/// A request's filter (the names of Belneno.Shared's SearchPodRequest and FilterRadio, in any case;
/// enums by name or number). Weeks are compared as year * 100 + week.
/// </summary>
public record PodFilter(int Size, int Page, int? Indexes, int? From, int? To, string? SearchTerm, string? SortBy,
    bool Descending, Guid? Id, Guid? SupplierId, Guid? NetworkId, Guid? PodcastId, bool? IsCommercial, string Aggregate)
{
    private static readonly string[] Aggregates = { "None", "Podcast", "Network", "Supplier" };

    public static PodFilter Parse(IReadOnlyDictionary<string, string?> values)
    {
        string? Text(string key) => values.TryGetValue(key, out string? value) && !string.IsNullOrEmpty(value) ? value : null;
        int? Int(string key) => int.TryParse(Text(key), out int value) ? value : null;
        Guid? Id(string key) => Guid.TryParse(Text(key), out Guid value) ? value : null;
        int? Week(string year, string week, int missingWeek) =>
            Int(year) is int y ? y * 100 + (Int(week) ?? missingWeek) : null;

        string direction = Text("SortDirection") ?? "Desc";
        string aggregate = Text("ExportAggregate") ?? "None";
        return new PodFilter(
            Int("Size") is > 0 and int size ? size : 20,
            Math.Max(1, Int("Page") ?? 1),
            Int("Indexes"),
            Week("FromYear", "FromWeek", 1),
            Week("ToYear", "ToWeek", 53),
            Text("SearchTerm"),
            Text("SortBy"),
            !(direction.Equals("Asc", StringComparison.OrdinalIgnoreCase) || direction == "1"),
            Id("Id"),
            Id("SupplierId"),
            Id("NetworkId"),
            Id("PodcastId"),
            bool.TryParse(Text("IsCommercial"), out bool commercial) ? commercial : null,
            int.TryParse(aggregate, out int index) ? Aggregates[index] : aggregate);
    }

    public static PodFilter Parse(IQueryCollection query) =>
        Parse(query.ToDictionary(x => x.Key, x => (string?)x.Value.ToString(), StringComparer.OrdinalIgnoreCase));

    public static PodFilter Parse(JsonElement body) =>
        Parse(body.EnumerateObject().ToDictionary(
            x => x.Name, x => x.Value.ValueKind == JsonValueKind.Null ? null : x.Value.ToString(), StringComparer.OrdinalIgnoreCase));

    /// <summary>The query of a page link, in the names the client's pages read (week, sort, …).</summary>
    public string PageQuery(int page) => string.Join("&", new (string Name, object? Value)[]
        {
            ("page", page), ("size", Size), ("week", From % 100), ("year", From / 100), ("sort", SortBy),
            ("direction", SortBy is null ? null : Descending ? "desc" : "asc"), ("supplierid", SupplierId),
            ("networkid", NetworkId), ("podcastid", PodcastId), ("iscommercial", IsCommercial), ("searchterm", SearchTerm),
            ("indexes", Indexes),
        }
        .Where(x => x.Value is not null)
        .Select(x => $"{x.Name}={HttpUtility.UrlEncode(Convert.ToString(x.Value, CultureInfo.InvariantCulture)?.ToLower())}"));
}

public static class PodcastRoutes
{
    private static readonly Dictionary<string, Func<PodTargetRow, object?>> SortKeys = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Index"] = row => row.Index,
        ["SupplierName"] = row => row.SupplierName,
        ["NetworkName"] = row => row.NetworkName,
        ["PodcastName"] = row => row.PodcastName,
        ["PodcastFrequency"] = row => row.PodcastFrequency,
        ["Reach"] = row => row.Reach,
        ["ReachPercentage"] = row => row.ReachPercentage,
        ["Streams"] = row => row.Streams,
        ["StreamsPercentage"] = row => row.StreamsPercentage,
    };

    public static void MapPodcastRoutes(this IEndpointRouteBuilder app)
    {
        // The current period is the latest week with listener figures.
        app.MapGet("podcast/v1/listeners/current", (DataStore data) => Current(data.Podcasts()));

        // Query: SearchPodRequest's names. Without FromYear the current week; without ToYear the
        // From week alone. Rows are ranked (Index) by reach within their week after filtering;
        // sorted by SortBy (default Reach), descending unless SortDirection=Asc; Size rows a page.
        app.MapGet("podcast/v1/podcasts/rows", (HttpRequest request, DataStore data) =>
        {
            PodcastData pods = data.Podcasts();
            PodFilter filter = PodFilter.Parse(request.Query);
            List<PodTargetRow> rows = Sort(Rows(pods, filter, filter.From ?? Key(Current(pods))), filter).ToList();
            return Paged(request, rows, filter.Page, filter.Size, filter.Indexes, filter.PageQuery);
        });

        // Body: SearchPodRequest. The rows as the list gives them, without paging (all weeks when
        // FromYear is left out), as tab-separated quoted fields under a header line. ExportAggregate
        // Supplier or Network sums each week's rows per supplier or network instead, week by week.
        app.MapPost("podcast/v1/podcasts/csv", (JsonElement body, DataStore data) =>
        {
            PodFilter filter = PodFilter.Parse(body);
            IEnumerable<PodTargetRow> rows = Sort(Rows(data.Podcasts(), filter, filter.From ?? 0), filter);
            if (filter.Aggregate is "Supplier" or "Network")
            {
                rows = rows.GroupBy(row => (row.Year, row.Week, filter.Aggregate == "Supplier" ? row.SupplierId : row.NetworkId))
                    .Select(week => week.First() with
                    {
                        ExternalPodcastId = 0, PodcastName = null, PodcastFrequency = null,
                        NetworkName = filter.Aggregate == "Supplier" ? null : week.First().NetworkName,
                        Reach = week.Sum(row => row.Reach), Streams = week.Sum(row => row.Streams),
                    })
                    .OrderBy(row => row.Year).ThenBy(row => row.Week);
            }

            var csv = new StringBuilder("\"ExternalPodcastId\"\t\"Year\"\t\"Week\"\t\"SupplierName\"\t\"NetworkName\"\t\"PodcastName\"\t\"Reach\"\t\"Streams\"\t\"PodcastFrequency\"\n");
            foreach (PodTargetRow row in rows)
            {
                object?[] fields = { row.ExternalPodcastId == 0 ? null : row.ExternalPodcastId, row.Year, row.Week,
                    row.SupplierName, row.NetworkName, row.PodcastName, row.Reach, row.Streams, row.PodcastFrequency };
                csv.AppendJoin('\t', fields.Select(field => $"\"{field}\"")).Append('\n');
            }

            return new FileResult(Encoding.UTF8.GetBytes(csv.ToString()), "text/csv", "poddindex.csv");
        });

        // The filter selects: id → name.
        app.MapGet("podcast/v1/suppliers", (DataStore data) =>
            data.Podcasts().Suppliers.ToDictionary(s => s.Id, s => s.Name));

        app.MapGet("podcast/v1/suppliers/{id:guid}/networks", (Guid id, DataStore data) =>
            data.Podcasts().Networks.Where(n => n.SupplierId == id).ToDictionary(n => n.Id, n => n.Name));

        // Optional query: networkId, supplierId (an empty or unknown value filters nothing).
        app.MapGet("podcast/v1/podcasts", (HttpRequest request, DataStore data) =>
        {
            PodFilter filter = PodFilter.Parse(request.Query);
            return data.Podcasts().Podcasts
                .Where(p => filter.NetworkId is null || p.NetworkId == filter.NetworkId)
                .Where(p => filter.SupplierId is null || p.SupplierId == filter.SupplierId)
                .ToDictionary(p => p.Id, p => p.Name);
        });

        // Query: filter. Podcasts, suppliers and networks whose name holds the term (any case),
        // keyed by the path of their page.
        app.MapGet("podcast/v1/selections", (string? filter, DataStore data) =>
        {
            PodcastData pods = data.Podcasts();
            bool Match(string name) => !string.IsNullOrWhiteSpace(filter) && name.Contains(filter.Trim(), StringComparison.CurrentCultureIgnoreCase);
            return pods.Podcasts.Where(p => Match(p.Name)).Select(p => ($"/poddindex/podcast/{p.Id}", p.Name))
                .Concat(pods.Suppliers.Where(s => Match(s.Name)).Select(s => ($"/poddindex/supplier/{s.Id}", s.Name)))
                .Concat(pods.Networks.Where(n => Match(n.Name)).Select(n => ($"/poddindex/network/{n.Id}", n.Name)))
                .ToDictionary(x => x.Item1, x => x.Item2);
        });

        // Query: Id. The feed XML is sent URL-encoded, as the client expects.
        app.MapGet("podcast/v1/podcasts/details", (Guid? id, DataStore data) =>
        {
            PodcastData pods = data.Podcasts();
            Podcast? p = pods.Podcasts.FirstOrDefault(p => p.Id == id);
            if (p is null)
            {
                return Results.NotFound();
            }

            Network? network = pods.Networks.FirstOrDefault(n => n.Id == p.NetworkId);
            return Results.Ok(new PodResult(Uri.EscapeDataString(data.Text(p.Rss)), $"https://rss.podd.example/{p.ExternalId}.xml",
                p.Name, p.SupplierId, pods.Suppliers.Single(s => s.Id == p.SupplierId).Name, p.NetworkId, network?.Name, p.Genre));
        });

        // Query: Id.
        app.MapGet("podcast/v1/suppliers/details", (Guid? id, DataStore data) =>
            data.Podcasts().Suppliers.FirstOrDefault(s => s.Id == id) is Supplier s
                ? Results.Ok(new PodSupplierResult(s.Id, s.Name, s.Website, s.Description))
                : Results.NotFound());

        app.MapGet("podcast/v1/networks/{id:guid}", (Guid id, DataStore data) =>
            data.Podcasts().Networks.FirstOrDefault(n => n.Id == id) is Network n
                ? Results.Ok(new PodNetworkResult(n.Id, n.Name, n.Website, n.Description))
                : Results.NotFound());

        // Weekly reach ("listeners") or streams of a podcast, a supplier or a network (query: Id,
        // FromWeek/FromYear, ToWeek/ToYear; a bound left out leaves that end open), keyed by the
        // Monday of each week.
        foreach (string measure in new[] { "listeners", "streams" })
        {
            app.MapGet($"podcast/v1/listeners/{measure}", (HttpRequest request, DataStore data) =>
                Weekly(data, request, measure, (p, id) => p.Id == id));
            app.MapGet($"podcast/v1/suppliers/{measure}", (HttpRequest request, DataStore data) =>
                Weekly(data, request, measure, (p, id) => p.SupplierId == id));
            app.MapGet($"podcast/v1/networks/{measure}", (HttpRequest request, DataStore data) =>
                Weekly(data, request, measure, (p, id) => p.NetworkId == id));
        }

        // Query: Size (default 10), Page, Indexes. Newest first.
        app.MapGet("podcast/v1/news", (HttpRequest request, DataStore data) =>
        {
            PodFilter filter = PodFilter.Parse(request.Query);
            int size = request.Query.ContainsKey("Size") ? filter.Size : 10;
            List<PodNews> news = data.Podcasts().News.OrderByDescending(n => n.PublishedOn).ToList();
            return Paged(request, news, filter.Page, size, filter.Indexes,
                page => $"page={page}&size={size}" + (filter.Indexes is int i ? $"&indexes={i}" : ""));
        });

        app.MapGet("podcast/v1/news/{id:guid}", (Guid id, DataStore data) =>
            data.Podcasts().News.FirstOrDefault(n => n.Id == id) is PodNews news ? Results.Ok(news) : Results.NotFound());

        // The menu of the Poddindex pages, whatever the page (the layout asks for
        // menus/poddindex/{page}/…).
        app.MapGet("menus/poddindex/{**page}", (DataStore data) => data.Podcasts().Menu);
    }

    /// <summary>
    /// Logos, news images and the feeds' cover images (the placeholder PNG, any host), and the
    /// partner site's page.
    /// </summary>
    public static void MapPodcastImageRoutes(this IEndpointRouteBuilder app)
    {
        foreach (string route in new[] { "podcast/v1/suppliers/{id}/logo", "podcast/v1/networks/{id}/logo", "podcast/v1/news/{id}/image", "cover/{name}" })
        {
            app.MapGet(route, (DataStore data) => Results.File(data.PlaceholderPng(), "image/png"));
        }

        // The partner site (radio.partner.example) that the client's /poddindex/srtest frames.
        app.MapGet("/", (DataStore data) => Results.Content(data.Text("partner.html"), "text/html"));
    }

    private static PodPeriodResult Current(PodcastData pods) => pods.Podcasts
        .SelectMany(podcast => podcast.Weeks)
        .Select(week => new PodPeriodResult(week.Year, week.Week))
        .OrderByDescending(period => period.Year)
        .ThenByDescending(period => period.Week)
        .First();

    private static int Key(PodPeriodResult period) => period.Year * 100 + period.Week;

    private static int Key(PodcastWeek week) => week.Year * 100 + week.Week;

    /// <summary>
    /// The rows of the weeks from <paramref name="from"/> to the filter's To (or from alone), with
    /// each podcast's change from its week before.
    /// </summary>
    private static IEnumerable<PodTargetRow> Rows(PodcastData pods, PodFilter filter, int from)
    {
        int to = filter.To ?? (from == 0 ? int.MaxValue : from);
        return pods.Podcasts
            .Where(p => filter.SupplierId is null || p.SupplierId == filter.SupplierId)
            .Where(p => filter.NetworkId is null || p.NetworkId == filter.NetworkId)
            .Where(p => filter.PodcastId is null || p.Id == filter.PodcastId)
            .Where(p => filter.IsCommercial is null || p.IsCommercial == filter.IsCommercial)
            .Where(p => filter.SearchTerm is null || p.Name.Contains(filter.SearchTerm, StringComparison.CurrentCultureIgnoreCase))
            .SelectMany(p => p.Weeks.Where(w => Key(w) >= from && Key(w) <= to).Select(w =>
            {
                PodcastWeek? before = p.Weeks.Where(b => Key(b) < Key(w)).MaxBy(Key);
                return new PodTargetRow(p.ExternalId, 0, w.Year, w.Week, p.IsCommercial, p.SupplierId,
                    pods.Suppliers.Single(s => s.Id == p.SupplierId).Name, p.NetworkId,
                    pods.Networks.FirstOrDefault(n => n.Id == p.NetworkId)?.Name, p.Id, p.Name,
                    w.Reach, Change(w.Reach, before?.Reach), w.Streams, Change(w.Streams, before?.Streams), p.Frequency);
            }))
            .GroupBy(row => (row.Year, row.Week))
            .SelectMany(week => week.OrderByDescending(row => row.Reach).Select((row, i) => row with { Index = i + 1 }));
    }

    private static decimal Change(long value, long? before) => before is > 0 ? Math.Round((value - before.Value) / (decimal)before.Value, 4) : 0;

    private static IEnumerable<PodTargetRow> Sort(IEnumerable<PodTargetRow> rows, PodFilter filter)
    {
        Func<PodTargetRow, object?> key = SortKeys.GetValueOrDefault(filter.SortBy ?? "Reach", SortKeys["Reach"]);
        return filter.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key);
    }

    /// <summary>
    /// One page of the items, with links (this route, the given page query) to the first and last
    /// page and to up to <paramref name="indexes"/> (default 10) pages: 1 to indexes while the
    /// current page is among them, else the pages up to the current one.
    /// </summary>
    private static PagedResult<T> Paged<T>(HttpRequest request, List<T> items, int page, int size, int? indexes, Func<int, string> query)
    {
        int last = Math.Max(1, (items.Count + size - 1) / size);
        page = Math.Min(page, last);
        int count = indexes ?? 10;
        int first = page <= count ? 1 : page - count + 1;
        int end = page <= count ? Math.Min(last, count) : page;
        Uri Link(int p) => new($"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}?{query(p)}");
        return new PagedResult<T>(items.Skip((page - 1) * size).Take(size), page,
            Enumerable.Range(first, end - first + 1).Select(Link).ToList(), Link(1), Link(last));
    }

    private static Dictionary<DateTime, long> Weekly(DataStore data, HttpRequest request, string measure, Func<Podcast, Guid, bool> match)
    {
        PodFilter filter = PodFilter.Parse(request.Query);
        return data.Podcasts().Podcasts
            .Where(p => filter.Id is Guid id && match(p, id))
            .SelectMany(p => p.Weeks)
            .Where(w => Key(w) >= (filter.From ?? 0) && Key(w) <= (filter.To ?? int.MaxValue))
            .GroupBy(w => ISOWeek.ToDateTime(w.Year, w.Week, DayOfWeek.Monday))
            .OrderBy(week => week.Key)
            .ToDictionary(week => week.Key, week => week.Sum(w => measure == "streams" ? w.Streams : w.Reach));
    }
}
