/*
 * Runs the sidebar's search calls against the menu endpoints and turns each hit array into a
 * dictionary from key to label. The search term and region values are URL-escaped, and null is
 * sent as an empty value. A failed or unreadable answer gives an empty dictionary rather than
 * null.
 */
using Belneno.Shared.Models.Results;
using Belneno.Web.Constants;
using Belneno.Web.Models;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services;

/// <summary>
/// The sidebar's look-ups: titles for the quick search, and regions or municipalities for the
/// region filter. Region keys are "query code;A-region code", values the display names.
/// </summary>
public class AppService : IAppService
{
    private readonly IApiHandler api;
    private readonly NavigationManager nav;

    public AppService(IApiHandler api, NavigationManager nav)
    {
        this.api = api;
        this.nav = nav;
    }

    public async Task<Dictionary<Uri, string>> SearchBases(string? searchTerm)
    {
        var hits = await api.GetData<MenuItem[]>($"{ApiEndpoints.Menu.SearchBase}?searchTerm={Uri.EscapeDataString(searchTerm ?? "")}");
        // Each hit's Url is resolved against the app's base URI, so a relative Url keeps the app's
        // path prefix. ToDictionary throws if two hits resolve to the same URI.
        return hits?.ToDictionary(x => new Uri(new Uri(nav.BaseUri), x.Url), x => x.Name) ?? new();
    }

    /// <summary>
    /// Regions and areas differ only in the endpoint they call.
    /// </summary>
    public Task<Dictionary<string, string>> SearchRegions(string? searchTerm, string? regionValues) =>
        SearchRegionHits(ApiEndpoints.Menu.SearchRegion, searchTerm, regionValues);

    public Task<Dictionary<string, string>> SearchAreas(string? searchTerm, string? regionValues) =>
        SearchRegionHits(ApiEndpoints.Menu.SearchArea, searchTerm, regionValues);

    private async Task<Dictionary<string, string>> SearchRegionHits(string endpoint, string? searchTerm, string? regionValues)
    {
        var hits = await api.GetData<RegionSearchHit[]>($"{endpoint}?searchTerm={Uri.EscapeDataString(searchTerm ?? "")}&region={Uri.EscapeDataString(regionValues ?? "")}");
        // The key joins the two codes with a semicolon: QueryCode "K" and AregionCode "A1" give
        // "K;A1". Two hits with the same pair make ToDictionary throw.
        return hits?.ToDictionary(x => $"{x.QueryCode};{x.AregionCode}", x => x.DisplayName) ?? new();
    }
}
