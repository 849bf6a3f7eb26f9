// Stand-in for the Belneno backend REST API, which can't be had here.
// Poddindex routes.

namespace BelnenoApi.Routes;

/// <summary>Shape of Belneno.Shared's PodPeriodResult.</summary>
public record PodPeriodResult(int Year, int Week);

public static class PodcastRoutes
{
    public static void MapPodcastRoutes(this IEndpointRouteBuilder app)
    {
        // The current period is the latest week with listener figures.
        app.MapGet("podcast/v1/listeners/current", (DataStore data) => data.Podcasts().Podcasts
            .SelectMany(podcast => podcast.Weeks)
            .Select(week => new PodPeriodResult(week.Year, week.Week))
            .OrderByDescending(period => period.Year)
            .ThenByDescending(period => period.Week)
            .First());
    }
}
