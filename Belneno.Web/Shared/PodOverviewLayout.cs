/*
 * Renders the shared frame around pod overview pages: a loading overlay, the brand image,
 * breadcrumbs, the main menu and the area sub-menu, an error list, and the page body. The overview
 * model is fetched through LayoutService from a request built out of the URL path segments and
 * query, and the breadcrumbs are then derived from that request and model. OnInitialized
 * subscribes to LocationChanged, and Dispose removes that handler. Each navigation re-fetches a
 * non-detailed menu and rebuilds the breadcrumbs. Child pages get this instance as a cascading
 * value so they can add error messages or toggle the loading overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class PodOverviewLayout : OverviewLayout, IDisposable
    {
        [Inject] public NavigationManager NavigationManager { get; set; } = default!;
        [Inject] public IAppService AppService { get; set; } = default!;
        [Inject] public ILayoutService LayoutService { get; set; } = default!;
        [Inject] public IUrlBuilder QueryBuilder { get; set; } = default!;
        [Inject] public IStringLocalizer<App> Localize { get; set; } = default!;

        /// <summary>
        /// Stays false while a menu request is running, which keeps the overlay up and dims both
        /// navigation bars through IsLoadingMenuStyle.
        /// </summary>
        bool isMenuLoaded = false;
        bool isLoading;
        /// <summary>
        /// Filled by the component reference capture during rendering; LocationChanged calls
        /// LogContentPath on it after each reload.
        /// </summary>
        StreamCount streamCountRef = default!;
        OverviewMenuRequest? menuRequest;
        OverviewLayoutVM model = new();
        /// <summary>
        /// Maps a crumb URL to its label. Dictionary.Add throws on a repeated key, so each crumb
        /// added in one LoadBreadcrumbs pass needs a distinct URL.
        /// </summary>
        Dictionary<string, string> breadcrumbs = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingContainer>(0);
            // The overlay shows while the menu is loading or while a child page has called
            // SetLoading(true).
            builder.AddAttribute(1, "IsLoading", !isMenuLoaded || isLoading);
            builder.CloseComponent();

            builder.OpenComponent<StreamCount>(2);
            builder.AddComponentReferenceCapture(3, value => streamCountRef = (StreamCount)value);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "outer-block responsive page-full-width");

            builder.OpenComponent<NavMenu>(6);
            builder.AddAttribute(7, "Class", "mb-5");
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "overview-header d-flex justify-content-end");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "overview--brand pl-45");
            if (!model.IsMissingMenuImage)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "overview--brand-image card-light d-flex  justify-content-center");
                builder.OpenElement(14, "img");
                builder.AddAttribute(15, "src", model.Menu.FormattedImageSrc);
                builder.AddAttribute(16, "alt", model.Menu.ImageAlt);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "breadcrumbs sticky top d-flex justify-content-between align-items-center");
            builder.OpenElement(19, "ul");
            builder.AddAttribute(20, "class", "d-flex");
            for (var i = 0; i < breadcrumbs.Count; i++)
            {
                var bc = breadcrumbs.ElementAt(i);

                // Crumbs whose label is "b" in any letter case are skipped, so they are not drawn
                // at all.
                if (bc.Value.ToLower() != "b")
                {
                    // The last crumb is the current page and is rendered as a NavLink with no
                    // href. Earlier crumbs link to their URL key.
                    if (i == breadcrumbs.Count - 1)
                    {
                        builder.OpenElement(21, "li");
                        builder.OpenComponent<NavLink>(22);
                        builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(24, bc.Value)));
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(25, "li");
                        builder.OpenComponent<NavLink>(26);
                        builder.AddAttribute(27, "href", bc.Key);
                        builder.AddAttribute(28, "ChildContent", (RenderFragment)(content => content.AddContent(29, bc.Value)));
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                }
            }
            builder.CloseElement();
            builder.OpenElement(30, "span");
            builder.AddAttribute(31, "class", "source");
            builder.AddContent(32, model.Menu.FormattedMediaCode);
            builder.CloseElement();
            builder.CloseElement();

            // The main menu bar is drawn only when the fetched model has at least one menu item.
            if (IsMenuAvailable)
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "overview-nav");
                builder.AddAttribute(35, "style", IsLoadingMenuStyle);
                builder.OpenElement(36, "ul");
                builder.AddAttribute(37, "class", "d-flex flex-wrap align-items-center");
                builder.OpenComponent<Loop<MenuItem>>(38);
                builder.AddAttribute(39, "Items", (IEnumerable<MenuItem>)model.Menu.MenuItems);
                builder.AddAttribute(40, "ChildContent", (RenderFragment<MenuItem>)(item => content =>
                {
                    content.OpenElement(41, "li");
                    content.OpenElement(42, "a");
                    content.AddAttribute(43, "href", item.Url);
                    // An item such as "tv-grid" is also marked active when the request's platform
                    // is "tv", because the active check strips "-grid".
                    content.AddAttribute(44, "class", IsMenuItemActiveClass(item.Name));
                    content.AddAttribute(45, "aria-pressed", IsMenuItemActiveAria(item.Name));
                    content.AddContent(46, Localize[item.Name].Value);
                    content.CloseElement();
                    content.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Poddindex pages get no sub-menu bar. Everywhere else, the model's sub-menu items are
            // listed, even when that list is empty.
            if (!AtPoddIndex)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "overview-nav-btns");
                builder.AddAttribute(49, "style", IsLoadingMenuStyle);
                builder.OpenElement(50, "ul");
                builder.AddAttribute(51, "class", "d-flex flex-wrap");
                builder.OpenComponent<Loop<MenuItem>>(52);
                builder.AddAttribute(53, "Items", (IEnumerable<MenuItem>)model.Menu.SubMenuItems);
                builder.AddAttribute(54, "ChildContent", (RenderFragment<MenuItem>)(item => content =>
                {
                    content.OpenElement(55, "li");
                    content.OpenElement(56, "a");
                    content.AddAttribute(57, "href", item.Url);
                    content.AddAttribute(58, "class", IsSubMenuItemActiveClass(item.Name));
                    content.AddAttribute(59, "aria-pressed", IsSubMenuItemActiveAria(item.Name));
                    content.AddContent(60, Localize[item.Name].Value);
                    content.CloseElement();
                    content.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "page-focus-in");
            // Cascading this instance lets pages inside Body call AddErrorMessage and SetLoading
            // on the layout.
            builder.OpenComponent<CascadingValue<PodOverviewLayout>>(63);
            builder.AddAttribute(64, "Value", this);
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Errors>(66);
                content.AddAttribute(67, "ErrorMessages", errorMessages);
                content.CloseComponent();
                content.AddContent(68, Body);
            }));
            builder.CloseComponent();
            builder.OpenComponent<CopyrightFooter>(69);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // On a non-secure connection the layout navigates to the secure address and returns
            // before the LocationChanged handler is subscribed.
            if (!NavigationManager.IsSecureConnection())
            {
                NavigationManager.NavigateTo(NavigationManager.GetSecureConnection(),
                    forceLoad: false,
                    replace: false);
                return;
            }

            NavigationManager.LocationChanged += LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            // The first load asks for a detailed menu, while later navigations request a
            // non-detailed one.
            isMenuLoaded = false;

            await LoadMenu(isDetailed: true);

            // Wait for layout service api call to be rendered, before loading breadcrumbs
            isMenuLoaded = true;

            // Breadcrumbs depend on both menuRequest and model, so they are built only after
            // LoadMenu has set them.
            LoadBreadcrumbs();
        }

        /// <summary>
        /// Runs as an async void event handler, so exceptions thrown after an await are not
        /// returned to any caller.
        /// </summary>
        async void LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            // Navigations to /s, /poddindex or an empty path keep the current menu and breadcrumbs
            // unchanged.
            if (!IsOverviewPage) return;

            isMenuLoaded = false;
            // Rendering here before the await shows the overlay and dimmed menus while the new
            // menu is fetched.
            StateHasChanged();

            // Errors from the previous page are dropped, so the list only shows failures from the
            // new location onwards.
            errorMessages.Clear();
            await LoadMenu(isDetailed: false);

            isMenuLoaded = true;

            LoadBreadcrumbs();
            StateHasChanged();
            await streamCountRef.LogContentPath();
        }

        public void AddErrorMessage(string message)
        {
            errorMessages.Add($"({DateTime.UtcNow.ToLocalTime()}) - {message}");
            StateHasChanged();
        }

        /// <summary>
        /// Adds one timestamped line per exception in the InnerException chain, recursing with a
        /// numbered prefix. For example, outer "A" wrapping "B" wrapping "C" yields "A", "1 B" and
        /// "2 C". The appendMessage passed by the caller is used only on the first line.
        /// StateHasChanged runs once at each level of the recursion.
        /// </summary>
        public async Task AddErrorMessage(Exception exception, string appendMessage = "", int counter = 0)
        {
            errorMessages.Add($"({DateTime.UtcNow.ToLocalTime()}) - {appendMessage}{exception.Message}");

            if (exception.InnerException is not null)
            {
                appendMessage = $"{++counter} ";
                await AddErrorMessage(exception.InnerException, appendMessage, counter);
            }

            StateHasChanged();
        }

        /// <summary>
        /// Exposed to child pages so they can drive the same overlay the layout uses for its own
        /// menu loading.
        /// </summary>
        public void SetLoading(bool loading)
        {
            isLoading = loading;
            StateHasChanged();
        }

        /// <summary>
        /// Builds menuRequest from the query string plus up to five path segments, which are base
        /// platform, friendly base name, media platform, media friendly name and area. For
        /// /web/first/tv-grid/second/audience this gives "web", "first", "tv-grid", "second" and
        /// "audience". Missing segments stay null, and the two friendly names are URL-decoded.
        /// </summary>
        async Task LoadMenu(bool isDetailed)
        {
            var paths = NavigationManager.Paths();
            menuRequest = NavigationManager.QueryAsObject<OverviewMenuQuery>()
                .ToApiModel();

            menuRequest.BasePlatform = paths.ElementAtOrDefault(0);
            menuRequest.FriendlyBaseName = paths.ElementAtOrDefault(1)?.UrlDecode();
            menuRequest.MediaPlatform = paths.ElementAtOrDefault(2);
            menuRequest.MediaFriendly = paths.ElementAtOrDefault(3)?.UrlDecode();
            menuRequest.Area = paths.ElementAtOrDefault(4);
            menuRequest.IsDetailed = isDetailed;

            try
            {
                // On paths containing "poddindex/news" no call is made, and model keeps whatever
                // it held before.
                if (!NavigationManager.Path().Contains("poddindex/news"))
                {
                    model = await LayoutService.GetOverviewLayout(menuRequest);
                }
            }
            catch (Exception ex)
            {
                // A failed fetch leaves the previous model in place and adds the exception chain
                // to the error list instead of throwing.
                await AddErrorMessage(ex);
            }
        }

        /// <summary>
        /// Rebuilds the crumbs from scratch in this order: home, media platform, media friendly
        /// name (grid pages only), then area. A missing platform or area ends the chain at that
        /// point. baseUrl grows as it goes, so each crumb links to a deeper URL than the one before
        /// it.
        /// </summary>
        void LoadBreadcrumbs()
        {
            string baseUrl = NavigationManager.BaseUri.TrimEnd('/');
            string path = string.Empty;
            breadcrumbs.Clear();

            // The home crumb is omitted on the /s and /poddindex pages themselves. Poddindex pages
            // link home to the poddindex root, and all other pages link to /s with the current
            // filters.
            if (!NavigationManager.PathEquals("/s") && !NavigationManager.PathEquals("/poddindex"))
            {
                if (AtPoddIndex)
                {
                    breadcrumbs.Add(NavigationManager.BaseUri + "poddindex", LocalizedPath("home"));
                }
                else
                {
                    breadcrumbs.Add(UrlTo(baseUrl, "s"), LocalizedPath("home"));
                }
            }

            if (AtPoddIndex)
            {
                // On poddindex pages the second path segment becomes a single unlinked crumb, and
                // no platform or area crumbs are added.
                var bcLink = NavigationManager.Paths().ElementAtOrDefault(1)?.UrlDecode();
                if (bcLink is not null)
                {
                    breadcrumbs.Add(string.Empty, LocalizedPath(bcLink));
                }

                return;
            }

            if (!string.IsNullOrEmpty(menuRequest?.MediaPlatform))
            {
                path = menuRequest.MediaPlatform;
                // In the grid overview, url values are inconsistant
                string friendlyName = menuRequest.MediaPlatform.Contains("-grid")
                    ? menuRequest.FriendlyBaseName!
                    : menuRequest.MediaFriendly!;

                // Example: "tv-grid" with base "web/first" and media "second" gives
                // origin/web/first/tv-grid/first/basics, because grid pages reuse the base
                // friendly name here.
                baseUrl = new StringBuilder(baseUrl)
                    .Append($"/{menuRequest.BasePlatform}")
                    .Append($"/{menuRequest.FriendlyBaseName}")
                    .AppendIf(!string.IsNullOrEmpty(menuRequest?.MediaPlatform), $"/{menuRequest.MediaPlatform}")
                    .AppendIf(!string.IsNullOrEmpty(friendlyName), $"/{friendlyName}")
                    .Append("/basics")
                    .ToString();

                // Labelled with the localized platform segment, so "tv-grid" is looked up in
                // Localize and shown with its first letter uppercased.
                breadcrumbs.Add(UrlTo(baseUrl, path: null), LocalizedPath(path)!);
            }
            else
            {
                return;
            }

            // Continuing the grid example, the trailing "/first/basics" is replaced, giving
            // origin/web/first/tv-grid/second/basics labelled with model.Menu.MediaName. For
            // non-grid platforms no crumb is added here.
            if (!string.IsNullOrEmpty(menuRequest?.MediaFriendly))
            {
                // This piece is the most unpredictable part of the url, we need to check if it's in the grid overview and if this piece is differentiated. 
                // Here, we trust that platform name shouldn't be the same as the friendly name, hence the need to replace the url value
                if (!string.IsNullOrEmpty(model.Menu?.MediaName)
                    && menuRequest.MediaPlatform.Contains("-grid")
                    && menuRequest.FriendlyBaseName != menuRequest.MediaFriendly)
                {
                    // In the grid overview, url values are inconsistant
                    string friendlyName = menuRequest.MediaPlatform.Contains("-grid")
                        ? menuRequest.FriendlyBaseName!
                        : menuRequest.MediaFriendly!;

                    // Only the friendly name segment before /basics is swapped, and the
                    // changed baseUrl is carried into the area crumb.
                    baseUrl = baseUrl.Substring(0, baseUrl.LastIndexOf($"/{friendlyName}/basics"))
                        + $"/{menuRequest.MediaFriendly}/basics";
                    breadcrumbs.Add(UrlTo(baseUrl, path: null), model.Menu.MediaName);
                }
            }

            if (!string.IsNullOrEmpty(menuRequest?.Area))
            {
                path = menuRequest.Area;
                // The area crumb extends whichever baseUrl came out of the previous steps, e.g.
                // .../second/basics/audience.
                baseUrl = $"{baseUrl}/{path}";

                // "basics" gets no crumb of its own, since the platform or media crumb already
                // links to the basics page.
                if (path != "basics")
                {
                    breadcrumbs.Add(UrlTo(baseUrl, path: null), LocalizedPath(path)!);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Every crumb link carries the current sidebar filter query, so following a crumb keeps
        /// the active filters.
        /// </summary>
        string UrlTo(string baseUrl, string? path = null)
        {
            var filterQueryString = NavigationManager.QueryAsObject<SidebarFilterQuery>().AsQuery();

            var url = QueryBuilder.Begin(baseUrl)
                .SetPath(path)
                .SetQueryString(filterQueryString)
                .ToUrl();

            return url;
        }

        /// <summary>
        /// An empty platform counts as the first page, so the "brand" menu item is highlighted when
        /// no platform is in the URL.
        /// </summary>
        bool IsFirstPage
            => string.IsNullOrEmpty(menuRequest?.MediaPlatform)
            || menuRequest.MediaPlatform == "brand"
            || menuRequest.MediaPlatform == "b";

        /// <summary>
        /// With no area segment, the "basics" sub-menu item is the one treated as active.
        /// </summary>
        bool IsFirstSubPage
            => string.IsNullOrEmpty(menuRequest?.Area);

        bool IsInfographicsPage
            => menuRequest?.MediaPlatform == "infographics";

        /// <summary>
        /// True for any non-empty path other than /s and /poddindex, which decides whether
        /// LocationChanged reloads.
        /// </summary>
        bool IsOverviewPage
            => NavigationManager.Paths().Any()
            && NavigationManager.Path() != "/s"
            && NavigationManager.Path() != "/poddindex";

        string? IsLoadingMenuStyle
            => isMenuLoaded ? null
            : " opacity:0.9;";

        bool IsMenuAvailable
            => model?.Menu?.MenuItems?.Any() ?? false;

        bool AtPoddIndex
            => NavigationManager.PathAtEquals(0, "poddindex");

        bool IsFirstMenuItem(string path) => path == "brand";
        bool IsFirstSubMenuItem(string path) => path == "basics";

        /// <summary>
        /// Returns a string in both cases so aria-pressed always renders as "true" or "false". The
        /// match rules are the same as IsMenuItemActiveClass.
        /// </summary>
        string? IsMenuItemActiveAria(string path)
        {
            if (menuRequest?.MediaPlatform == path
                || menuRequest?.MediaPlatform == path.Replace("-grid", "")
                || IsFirstPage && IsFirstMenuItem(path))
            {
                return "true";
            }

            return "false";
        }

        /// <summary>
        /// Returns null rather than an empty class so no class attribute is emitted for inactive
        /// items.
        /// </summary>
        string? IsMenuItemActiveClass(string path)
        {
            if (menuRequest?.MediaPlatform == path
                || menuRequest?.MediaPlatform == path.Replace("-grid", "")
                || IsFirstPage && IsFirstMenuItem(path))
            {
                return "active";
            }

            return null;
        }

        /// <summary>
        /// Matches the sub-menu item name against the area segment, falling back to "basics" when
        /// there is no area.
        /// </summary>
        string? IsSubMenuItemActiveAria(string path)
        {
            if (menuRequest?.Area == path
                || IsFirstSubPage && IsFirstSubMenuItem(path))
            {
                return "true";
            }

            return "false";
        }

        string? IsSubMenuItemActiveClass(string path)
        {
            if (menuRequest?.Area == path
                || IsFirstSubPage && IsFirstSubMenuItem(path))
            {
                return "active";
            }

            return null;
        }

        IEnumerable<string> SelectedPlatformItems
            => NavigationManager.QueryAsObject<SelectedPlatformQuery>().ToValueList();

        IEnumerable<string> TargetAudienceItems
            => NavigationManager.QueryAsObject<TargetAudienceQuery>().ToValueList();

        /// <summary>
        /// Indexes the localizer with the raw segment and uppercases the first character of the
        /// resulting text.
        /// </summary>
        string LocalizedPath(string path)
            => Localize[path].ToString().FirstCharToUpper()!;

        /// <summary>
        /// Detaches the handler added in OnInitialized, so a disposed layout no longer reloads on
        /// navigation.
        /// </summary>
        public void Dispose() => NavigationManager.LocationChanged -= LocationChanged;
    }
}
