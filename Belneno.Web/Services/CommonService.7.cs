/*
 * Builds a platform-basics view model in which each platform from one basics fetch is turned into
 * a LinkInformation. That LinkInformation holds plain platform data, game-selection data, or game
 * data plus product links shaped by the request's replacement platform. GetPlatformBasicsResult
 * resolves the Include, CompareTo and Additional lists one after another, running each list's
 * lookups concurrently. GetLinkInformation picks its branch from GetGameSelect's result, which is
 * null unless the comparison-sale check passes, and from the replacement platform id.
 */
using CurrieTechnologies.Razor.SweetAlert2;
using Belneno.Shared.MapperlyMaps;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Shared.Models.Tables;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services;

public class CommonService(
    IComparisonService comparisonService,
    IWebApiService webApiService,
    ISwalHtmlService swalHtmlService) : ServiceBase, ICommonService
{
    public async Task<TViewModel> GetPlatformBasicsResult<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new()
    {
        // A null basics response becomes a default-constructed result rather than failing at this
        // point.
        var result = await webApiService.GetPlatformsBasics(request) ?? new DigitalBasicsResult();

        // Select is lazy, so Task.WhenAll starts every lookup in the list at once, and the results
        // keep the source order.
        var tasks = result.Platforms.Include.Select(p => GetLinkInformation(request, p.PlatformId));

        IEnumerable<LinkInformation> include = await Task.WhenAll(tasks);

        tasks = result.Platforms.CompareTo.Select(p => GetLinkInformation(request, p.PlatformId));

        IEnumerable<LinkInformation> compareTo = await Task.WhenAll(tasks);

        tasks = result.Platforms.Additional.Select(p => GetLinkInformation(request, p.PlatformId));

        IEnumerable<LinkInformation> additional = await Task.WhenAll(tasks);

        var vm = new TViewModel
        {
            Include = include,
            CompareTo = compareTo,
            Additional = additional
        };

        return vm;
    }

    private async Task<LinkInformation> GetLinkInformation(OverviewBodyRequest request, Guid key)
    {
        var ps = request.ReplacePlatformSelect;
        var gameSelect = await GetGameSelect(request, key);

        // With no replacement platform and no game selection, only the key is returned, with no
        // further calls.
        if (ps.ReplaceWithPlatformSelect.PlatformId.Equals(Guid.Empty) && gameSelect == null)
            return new LinkInformation { PlatformId = key };

        // When the key is the replacement platform itself, the game selection wins if present;
        // otherwise the platform's own basics are used. Either way, URLs are stripped.
        if (ps.ReplaceWithPlatformSelect.PlatformId.Equals(key))
        {
            if (gameSelect is not null)
            {
                var gameSelectModel = await webApiService.GetGameSelect(gameSelect.Value)
                    ?? throw new NullReferenceException("gameSelectModel");

                return new LinkInformation
                {
                    PlatformId = key,
                    GameSelectId = gameSelect.Value,
                    GameInformation = gameSelectModel.RemoveUrlsFromGameSelect()
                };
            }

            var platform = await webApiService.GetPlatformBasic(key)
                ?? throw new NullReferenceException("platform");

            return new LinkInformation
            {
                PlatformId = key,
                PlatformInformation = platform.RemoveUrlsFromPlatformSelect()
            };
        }

        // Both platforms are fetched in parallel, and a null for either one throws.
        var responses = await Task.WhenAll(
            webApiService.GetPlatformBasic(key),
            webApiService.GetPlatformBasic(ps.ReplaceWithPlatformSelect.PlatformId));

        var platformSelected = responses[0]
            ?? throw new HttpRequestException();

        var replaceWithSelected = responses[1]
            ?? throw new HttpRequestException();

        // Without a game selection, or if it cannot be fetched, the result falls back to platform
        // info only.
        if (gameSelect == null)
            return new LinkInformation { PlatformId = key, PlatformInformation = platformSelected.RemoveUrlsFromPlatformSelect() };

        var gameSelectResponse = await webApiService.GetGameSelect(gameSelect.Value);
        if (gameSelectResponse is null)
            return new LinkInformation { PlatformId = key, PlatformInformation = platformSelected.RemoveUrlsFromPlatformSelect() };

        // This call runs only when the digital records this key as its original-IP replacement
        // target and the replacement platform is among that digital's original IPs.
        if (Guid.TryParse(gameSelectResponse.Digital.OriginalIPPlatformReplacementFor, out var originalIPReplacementFor)
            && originalIPReplacementFor.Equals(key))
        {
            var originalIps = await webApiService
                .GetOriginalIpsFromDigitalId(gameSelectResponse.Digital.DigitalId);

            if (originalIps is not null && originalIps.Contains(replaceWithSelected.Platform.PlatformId))
                gameSelectResponse.RemoveUrlsFromGameSelect();
        }

        var links = gameSelectResponse
            .ToPossibleLinksModel(gameSelect.Value, platformSelected.RemoveUrlsFromPlatformSelect());

        var comparableIds = new List<Guid>();
        // The predicate records every include's replacement id in comparableIds, not just the
        // matches, and does so only when ToList enumerates it. Guid.Parse throws on a malformed
        // ReplacementId.
        var includes = gameSelectResponse.Platform.Include.Where(i =>
        {
            var rId = Guid.Parse(i.ReplacementId);
            comparableIds.Add(rId);
            return ps.ReplaceWithPlatformSelect.PlatformId.Equals(rId);
        }).Select(i => i.DigitalId).ToList();

        if (includes.Count > 0)
        {
            var digitalResponses = await Task.WhenAll(includes.Select(webApiService.GetDigitalListItem));
            // A single missing digital makes the whole lookup throw.
            if (digitalResponses.Any(x => x is null))
                throw new NullReferenceException(nameof(digitalResponses));

            // The already selected digital is excluded, and only digitals whose platform is among
            // the recorded replacement ids become product links.
            links.Links.AddRange(digitalResponses
                .Except(digitalResponses.Where(x => x.Digital.DigitalId.Equals(links.SelectedDigitalId)))
                .Where(x => comparableIds.Contains(x.Platform.PlatformId))
                .Select(x => x.ToProductLink()));
        }

        return new LinkInformation
        {
            PlatformId = key,
            GameSelectId = gameSelect,
            GameInformation = await comparisonService
                .IsUnknownPrimaryPlatform(gameSelectResponse, key)
                ? gameSelectResponse
                : comparisonService.RemoveUrlsFromGameSelectResultBy((HappeningState)request.Access, gameSelectResponse),
            ProductLinks = links,
        };
    }

    private async Task<Guid?> GetGameSelect(OverviewBodyRequest request, Guid key)
    {
        // Returns null when the comparison-sale check fails. Otherwise it returns the game
        // selection replaced for this platform, falling back to the request's own GameSelectId.
        if (!await swalHtmlService.PerformedComparisonSale(request.GameSelectId, request.Access))
            return null;

        return request.ReplacePlatformSelect.GetReplacedGameSelectIdByPlatformId(key) ?? request.GameSelectId;
    }
}
