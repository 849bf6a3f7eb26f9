// Stand-in for the Belneno backend REST API, which can't be had here.
// Radio: weekly listener figures per station (data/stations.json), station details, CSV export, images.
using System.Globalization;
using System.Text;

namespace BelnenoApi.Routes;

/// <summary>Shape of Belneno.Shared's StationType: sent as its number.</summary>
public enum StationType { Missing = 45, Total = 84, Network = 78, SR = 80, Station = 83 }

/// <summary>Shape of Belneno.Shared's StationTargetRowResult (the change values are left out).</summary>
public record StationTargetRowResult(
    int Year,
    int Week,
    DateTime DisplayDate,
    bool Commercial,
    Guid StationId,
    string StationName,
    StationType StationType,
    long? ReachDay,
    decimal? ReachDayPct,
    decimal? ReachWeekPct,
    decimal? MinutesByListeners,
    decimal? MinutesByAll,
    decimal? ShareTotal,
    decimal? ShareCommercial);

/// <summary>Shapes of Belneno.Shared's StationDetailedResult and StationResult.</summary>
public record StationDetailedResult(Guid Id, string Name, string? Description, string? LinkText, string? LinkUrl, StationResult[] Parents);

public record StationResult(Guid Id, string Name);

/// <summary>The fields of Belneno.Shared's SearchStationRequest that select rows.</summary>
public record SearchStationRequest(int Size, int Page, int? FromWeek, int? ToWeek, int? FromYear, int? ToYear, Guid? StationId);

public static class RadioRoutes
{
    public static void MapRadioRoutes(this IEndpointRouteBuilder app)
    {
        // Query: Size, Page, and a period: FromYear/FromWeek up to ToYear/ToWeek. A missing ToYear is
        // FromYear; a missing week covers the whole year, except that FromWeek alone means that one
        // week. Without FromYear, the latest week in the data. Optional StationId.
        app.MapGet("stations/rows", (int? size, int? page, int? fromWeek, int? toWeek, int? fromYear, int? toYear,
            Guid? stationId, DataStore data, HttpRequest request) =>
        {
            StationTargetRowResult[] rows = Rows(data, new SearchStationRequest(0, 0, fromWeek, toWeek, fromYear, toYear, stationId));
            int pageSize = Math.Max(size ?? 500, 1), current = Math.Max(page ?? 1, 1);
            int last = Math.Max((rows.Length + pageSize - 1) / pageSize, 1);
            // The page links (Belneno.Shared's PagedResult holds absolute URIs) keep the other query values.
            Uri Link(int p) => new($"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}?" + string.Join('&',
                request.Query.Where(q => !q.Key.Equals("page", StringComparison.OrdinalIgnoreCase)).Select(q => $"{q.Key}={q.Value}").Append($"Page={p}")));
            return new PagedResult<StationTargetRowResult>(
                rows.Skip((current - 1) * pageSize).Take(pageSize).ToArray(), current, Enumerable.Range(1, last).Select(Link).ToList(), Link(1), Link(last));
        });

        app.MapGet("stations/details", (Guid id, DataStore data) =>
        {
            Station[] stations = data.Stations();
            Station? station = stations.FirstOrDefault(s => s.Id == id);
            return station is null
                ? Results.NotFound()
                : Results.Ok(new StationDetailedResult(station.Id, station.Name, station.Description, station.LinkText, station.LinkUrl,
                    station.ParentIds.Select(parent => stations.Single(s => s.Id == parent))
                        .Select(parent => new StationResult(parent.Id, parent.Name)).ToArray()));
        });

        // The rows of the same selection as a tab-separated file, every field quoted, columns as the
        // shared StationTargetRowResult writes them.
        app.MapPost("stations/csv", (SearchStationRequest request, DataStore data) =>
        {
            var csv = new StringBuilder();
            foreach (StationTargetRowResult r in Rows(data, request))
            {
                object?[] fields = [r.Year, r.Week, r.StationName, r.ReachDay, r.ReachDayPct, r.ReachWeekPct,
                    r.MinutesByListeners, r.MinutesByAll, r.ShareTotal, r.ShareCommercial];
                csv.AppendLine(string.Join('\t', fields.Select(f => $"\"{Convert.ToString(f, CultureInfo.InvariantCulture)}\"")));
            }

            return new FileResult(Encoding.UTF8.GetBytes(csv.ToString()), "text/csv", "radio.csv");
        });
    }

    /// <summary>Anonymous: station logos and images are a blank placeholder PNG.</summary>
    public static void MapRadioImageRoutes(this IEndpointRouteBuilder app)
    {
        app.MapGet("stations/{id:guid}/logo", (DataStore data) => Results.File(data.PlaceholderPng(), "image/png"));
        app.MapGet("stations/{id:guid}/image", (DataStore data) => Results.File(data.PlaceholderPng(), "image/png"));
    }

    /// <summary>Rows in the data's order: stations grouped by type, each station's weeks in time order.</summary>
    private static StationTargetRowResult[] Rows(DataStore data, SearchStationRequest request)
    {
        var rows = data.Stations()
            .Where(s => request.StationId is null || s.Id == request.StationId)
            .SelectMany(s => s.Weeks.Select(w => (s, w)))
            .ToArray();
        int from, to;
        if (request.FromYear is null)
        {
            from = to = rows.Select(r => r.w.Year * 100 + r.w.Week).DefaultIfEmpty().Max();
        }
        else
        {
            from = request.FromYear.Value * 100 + (request.FromWeek ?? 1);
            to = (request.ToYear ?? request.FromYear.Value) * 100 + (request.ToWeek ?? request.FromWeek ?? 53);
        }

        return rows
            .Where(r => r.w.Year * 100 + r.w.Week >= from && r.w.Year * 100 + r.w.Week <= to)
            .Select(r => new StationTargetRowResult(r.w.Year, r.w.Week, ISOWeek.ToDateTime(r.w.Year, r.w.Week, DayOfWeek.Monday),
                r.s.Commercial, r.s.Id, r.s.Name, Enum.Parse<StationType>(r.s.Type), r.w.ReachDay, r.w.ReachDayPct, r.w.ReachWeekPct,
                r.w.MinutesByListeners, r.w.MinutesByAll, r.w.ShareTotal, r.w.ShareCommercial))
            .ToArray();
    }
}
