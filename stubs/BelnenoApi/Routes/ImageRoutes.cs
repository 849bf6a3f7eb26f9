// Stand-in for the Belneno backend REST API, which can't be had here.
// Images (logos): a blank placeholder PNG. Anonymous, since img tags send no Authorization header.

namespace BelnenoApi.Routes;

public static class ImageRoutes
{
    public static void MapImageRoutes(this IEndpointRouteBuilder app)
    {
        // Media logos, as the client's cover images name them (any host): ?mediaId=
        app.MapGet("Api/Pictures/MediaLogotype", (DataStore data) => Results.File(data.PlaceholderPng(), "image/png"));
        // Grid tiles: ?mediaId=
        app.MapGet("Api/Pictures/MediaGrid", (DataStore data) => Results.File(data.PlaceholderPng(), "image/png"));
    }
}
