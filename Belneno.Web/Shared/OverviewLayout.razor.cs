/*
 * Lays out the authorized overview pages: a header showing the active query filters and a brand
 * image, then breadcrumbs, a main menu, a sub menu and the page body with an error list. The
 * current URL drives the content. LoadMenu splits the path segments and the query into an
 * OverviewMenuRequest and fetches the menu view model from the layout service. LoadBreadcrumbs
 * then reads that same request and model to build the crumb links. This runs once on
 * initialization with a detailed request and again on each overview location change with a
 * non-detailed one, and the hand-written render tree reads the resulting menuRequest, Model and
 * breadcrumbs. The layout cascades itself to its body, so descendants can add errors or toggle the
 * loading overlay through its public methods.
 */
using Belneno.Shared;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Text;

namespace Belneno.Web.Shared
{
    /// <summary>
    /// Implements IDisposable to detach the LocationChanged handler that OnInitialized attaches.
    /// </summary>
    [Authorize]
    public class OverviewLayout: LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// This attribute name is added to every element the layout renders, so that scoped CSS
        /// selectors carrying the same attribute match them.
        /// </summary>
        private const string CssScope = "b-vhi0t12ek0";

        /// <summary>
        /// Stays false while a menu request is in flight; it drives the loading overlay and the
        /// dimmed menu style.
        /// </summary>
        private bool isMenuLoaded = false;
        /// <summary>
        /// Set from outside through SetLoading and combined with isMenuLoaded, so the overlay shows
        /// if either condition holds.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Keys are crumb URLs and values are localized labels, and the render loop reads them in
        /// the dictionary's enumeration order.
        /// </summary>
        Dictionary<string, string> breadcrumbs = new Dictionary<string, string>();
        /// <summary>
        /// Passed by reference to the Errors component inside the body, so adding or clearing
        /// entries here changes what it shows on the next render.
        /// </summary>
        protected List<string> errorMessages = new List<string>();
        /// <summary>
        /// Captured by the render tree through AddComponentReferenceCapture, so it is only assigned
        /// once the layout has rendered.
        /// </summary>
        private StreamCount streamCountRef;


        [Inject] public NavigationManager NavigationManager { get; set; }
        [Inject] public IUrlBuilder QueryBuilder { get; set; }
        [Inject] public IAppService AppService { get; set; }
        [Inject] public ILayoutService LayoutService { get; set; }
        [Inject] public IStringLocalizer<App> Localize { get; set; }
        /// <summary>
        /// Replaced whenever LoadMenu succeeds; if the service call throws, the previous model, at
        /// first an empty view model, stays in place.
        /// </summary>
        public OverviewLayoutVM Model { get; private set; } = new OverviewLayoutVM();

        /// <summary>
        /// Rebuilt by every LoadMenu call and shared with LoadBreadcrumbs and all of the
        /// active-state helpers below.
        /// </summary>
        private OverviewMenuRequest menuRequest;

        protected override void OnInitialized()
        {
            // On a non-secure connection, the early return also skips the LocationChanged
            // subscription, so that instance never reloads the menu on navigation.
            if (!NavigationManager.IsSecureConnection())
            {
                NavigationManager.NavigateTo(NavigationManager.GetSecureConnection(), false);
                return;
            }

            var baseUri = "https://poddindex.example/";
            var redirectTo = baseUri + "poddIndex";

            // On the poddindex site every overview page is sent on to the poddIndex start page.
            if (NavigationManager.BaseUri.Equals(baseUri))
            {
                NavigationManager.NavigateTo(redirectTo, false);
            }

            // Subscribing here requires the matching unsubscribe in Dispose.
            NavigationManager.LocationChanged += LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            // The first load asks for the detailed menu, while later navigations in
            // LocationChanged ask for the non-detailed one.
            isMenuLoaded = false;
            await LoadMenu(isDetailed: true);
            isMenuLoaded = true;
            // Breadcrumbs must be built after LoadMenu, because they read menuRequest and
            // Model.Menu.MediaName.
            LoadBreadcrumbs();
        }

        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Navigations to the root, to "/s" or to "/poddindex" leave the current menu and
            // breadcrumbs untouched.
            if (!IsOverviewPage) return;

            isMenuLoaded = false;
            // Rendering before the await shows the loading overlay and dims the menus while the
            // new menu is fetched.
            StateHasChanged();

            // Errors from the previous page are dropped so that the new page starts with an empty
            // list.
            errorMessages.Clear();
            await LoadMenu(isDetailed: false);
            isMenuLoaded = true;
            LoadBreadcrumbs();
            StateHasChanged();
            // The logging call comes after the second render, so it runs against a layout that
            // already shows the new location.
            await streamCountRef.LogContentPath();
        }

        public void AddErrorMessage(string message)
        {
            // Each entry is prefixed with the current local time in parentheses.
            errorMessages.Add($"({DateTime.UtcNow.ToLocalTime()}) - " + message);
            StateHasChanged();
        }

        /// <summary>
        /// Walks the InnerException chain recursively and adds one entry per exception. For
        /// example, an outer exception wrapping A, which wraps B, yields "(time) - Outer", "(time)
        /// - 1 A" and "(time) - 2 B", because counter is pre-incremented before each deeper call.
        /// </summary>
        public async Task AddErrorMessage(Exception exception, string appendMessage = "", int counter = 0)
        {
            errorMessages.Add($"({DateTime.UtcNow.ToLocalTime()}) - " + appendMessage + exception.Message);
            if (exception.InnerException != null)
            {
                appendMessage = $"{++counter} ";
                await AddErrorMessage(exception.InnerException, appendMessage, counter);
            }
            StateHasChanged();
        }

        public void SetLoading(bool loading)
        {
            // Only affects the LoadingContainer overlay; the menu opacity style depends on
            // isMenuLoaded alone.
            isLoading = loading;
            StateHasChanged();
        }

        /// <summary>
        /// Query parameters are mapped first, and then the path segments overwrite the location
        /// fields. For example, the path /tv/svt/tv-grid/svt2/reach gives BasePlatform "tv",
        /// FriendlyBaseName "svt", MediaPlatform "tv-grid", MediaFriendly "svt2" and Area "reach".
        /// Missing segments become null through ElementAtOrDefault, and only the two friendly-name
        /// segments are URL-decoded.
        /// </summary>
        private async Task LoadMenu(bool isDetailed)
        {
            var paths = NavigationManager.Paths();
            menuRequest = NavigationManager.QueryAsObject<OverviewMenuQuery>().ToApiModel();
            menuRequest.BasePlatform = paths.ElementAtOrDefault(0);
            menuRequest.FriendlyBaseName = paths.ElementAtOrDefault(1)?.UrlDecode();
            menuRequest.MediaPlatform = paths.ElementAtOrDefault(2);
            menuRequest.MediaFriendly = paths.ElementAtOrDefault(3)?.UrlDecode();
            menuRequest.Area = paths.ElementAtOrDefault(4);
            menuRequest.IsDetailed = isDetailed;

            try
            {
                Model = await LayoutService.GetOverviewLayout(menuRequest);
            }
            catch (Exception e)
            {
                // Failures are shown in the layout's error list instead of propagating, so
                // initialization and navigation continue with the old Model.
                await AddErrorMessage(e);
            }
        }

        /// <summary>
        /// Builds the crumbs in the order home, media platform, media (grid pages only) and area,
        /// stopping early when there is no media platform. For example, with MediaPlatform "radio",
        /// base "tv/svt" and media "p1", the platform crumb points to base/tv/svt/radio/p1/basics.
        /// </summary>
        private void LoadBreadcrumbs()
        {
            string relativeUrl;
            string homeUrl = NavigationManager.BaseUri.TrimEnd('/');
            string path;

            breadcrumbs.Clear();

            // The home crumb is left out on the two start pages themselves.
            if(!NavigationManager.PathEquals("/s") && !NavigationManager.PathEquals("/poddindex")) 
            {
                if (AtPoddIndex)
                {
                    // At poddindex, the home link keeps the current query string so that filters
                    // survive the jump back.
                    breadcrumbs.Add(NavigationManager.BaseUri + "poddindex" + NavigationManager.Query(), LocalizedPath("home"));
                }
                else
                {
                    breadcrumbs.Add(UrlTo(homeUrl, "s"), LocalizedPath("home"));
                }
            }

            relativeUrl = homeUrl;
            if (AtPoddIndex)
            {
                // At poddindex, only the second path segment becomes a crumb; its key is empty,
                // but the last crumb is rendered without an href anyway.
                var lastSegmentPath = NavigationManager.Paths().ElementAtOrDefault(1)?.UrlDecode();
                var lastSegmentName = lastSegmentPath;
                if (lastSegmentName != null)
                    breadcrumbs.Add(string.Empty, LocalizedPath(lastSegmentName));
                return;
            }
    
            // Without a media platform, no crumb after home is added.
            if (!string.IsNullOrEmpty(menuRequest?.MediaPlatform))
            {
                path = menuRequest.MediaPlatform;
                // On grid platforms the fourth URL segment holds the base name rather than the
                // media name, so FriendlyBaseName is used. For example, base "svt" on "tv-grid"
                // gives .../svt/tv-grid/svt/basics.
                var mediaName = menuRequest.MediaPlatform.Contains("-grid") ? menuRequest.FriendlyBaseName : menuRequest.MediaFriendly;
                relativeUrl = new StringBuilder(relativeUrl)
                    .Append($"/{menuRequest.BasePlatform}")
                        .Append($"/{menuRequest.FriendlyBaseName}")
                            .AppendIf(!string.IsNullOrEmpty(menuRequest.MediaPlatform), "/" + menuRequest.MediaPlatform)
                                .AppendIf(!string.IsNullOrEmpty(mediaName), "/" + mediaName)
                                    .Append("/basics")
                                        .ToString();
                
                breadcrumbs.Add(UrlTo(relativeUrl), LocalizedPath(path));
            }
            else
            {
                return;
            }

            // A second crumb for a specific channel is added only on grid platforms, only when the
            // media differs from the base name, and only if the service returned a MediaName to
            // use as its label.
            if (!string.IsNullOrEmpty(menuRequest?.MediaFriendly) && !string.IsNullOrEmpty(Model.Menu?.MediaName))
            {
                if (menuRequest.MediaPlatform.Contains("-grid"))
                {
                    if(menuRequest.FriendlyBaseName != menuRequest.MediaFriendly)
                    {
                        var replace = menuRequest.MediaPlatform.Contains("-grid") ? menuRequest.FriendlyBaseName : menuRequest.MediaFriendly;
                        // The base name before /basics is swapped for the media name. For
                        // example, ".../svt/tv-grid/svt/basics" with media "svt2" becomes
                        // ".../svt/tv-grid/svt2/basics".
                        relativeUrl = relativeUrl.Substring(0, relativeUrl.LastIndexOf($"/{replace}/basics"))
                            + $"/{menuRequest.MediaFriendly}/basics";
                        breadcrumbs.Add(UrlTo(relativeUrl), Model.Menu.MediaName);
                    }
                }
            }

            // The area is appended after "/basics". For example, area "reach" gives
            // .../svt2/basics/reach, while "basics" itself gets no separate crumb because the
            // platform crumb already points there.
            if(!string.IsNullOrEmpty(menuRequest?.Area))
            {
                path = menuRequest.Area;
                relativeUrl = relativeUrl + "/" + path;

                if(path != "basics")
                    breadcrumbs.Add(UrlTo(relativeUrl), LocalizedPath(path));
            }
        }

        /// <summary>
        /// Every crumb URL carries the current query string, so the selected filters stay active
        /// when following a breadcrumb.
        /// </summary>
        private string UrlTo(string baseUrl, string path = null)
        {
            return QueryBuilder
                    .Begin(baseUrl)
                    .SetPath(path)
                    .SetQueryString(NavigationManager.Query())
                    .ToUrl();
        }

        /// <summary>
        /// The platform root is treated as the first page: no media platform, or the "brand" or "b"
        /// platforms.
        /// </summary>
        private bool IsFirstPage => string.IsNullOrEmpty(menuRequest?.MediaPlatform) || menuRequest?.MediaPlatform == "brand" || menuRequest?.MediaPlatform == "b";

        private bool IsFirstSubPage => string.IsNullOrEmpty(menuRequest?.Area);

        private bool IsInfographicsPage => menuRequest?.MediaPlatform == "infographics";

        /// <summary>
        /// True for any path with segments other than the two start pages; it gates the menu reload
        /// in LocationChanged.
        /// </summary>
        private bool IsOverviewPage => NavigationManager.Paths().Any() && NavigationManager.Path() != "/s" && NavigationManager.Path() != "/poddindex";

        private string IsLoadingMenuStyle
        {
            get
            {
                // A null value makes the renderer omit the style attribute, so the menus are
                // dimmed only while loading.
                return isMenuLoaded == false ? " opacity:0.9;" : null;
            }
                
        }
        private bool IsMenuAvailable => Model?.Menu?.MenuItems?.Any() ?? false;

        private bool AtPoddIndex => NavigationManager.PathAtEquals(0, "poddindex");

        private bool IsFirstMenuItem(string path) => path == "brand";

        private bool IsFirstSubMenuItem(string path) => path == "basics";

        /// <summary>
        /// A menu item also counts as active when its name without "-grid" matches the current
        /// platform. For example, the "tv-grid" item is active on platform "tv". On the first page,
        /// the "brand" item is active.
        /// </summary>
        private string IsMenuItemActiveAria(string path) => (menuRequest?.MediaPlatform == path || menuRequest?.MediaPlatform == path.Replace("-grid", "")
            || (IsFirstPage && IsFirstMenuItem(path))) ? "true" : "false";

        /// <summary>
        /// With no area in the URL, the "basics" sub menu item is shown as the active one.
        /// </summary>
        private string IsSubMenuItemActiveAria(string path) => (menuRequest?.Area == path || (IsFirstSubPage && IsFirstSubMenuItem(path))) ? "true" : "false";

        private string IsSubMenuItemActiveClass(string path) => IsSubMenuItemActiveAria(path) == "true" ? "active" : null;

        private string IsMenuItemActiveClass(string path)
        {
            if(IsMenuItemActiveAria(path) == "true")
            {
                return "active";
            }

            // On platform "rs", the "free" or "free-grid" item gets the active class, but its
            // aria-pressed value stays "false".
            if (menuRequest?.MediaPlatform == "rs" && (path == "free" || path.Replace("-grid", "") == "free"))
            {
                return "active";
            }

            return null;
        }

        /// <summary>
        /// Parsed from the query string on every access, and read twice per render in the platform
        /// filter block.
        /// </summary>
        private IEnumerable<string> SelectedPlatformItems => NavigationManager
                                                        .QueryAsObject<SelectedPlatformQuery>()
                                                            .ToValueList();

        private IEnumerable<string> TargetAudienceItems => NavigationManager
                                                            .QueryAsObject<TargetAudienceQuery>()
                                                                .ToValueList();

        /// <summary>
        /// Looks the path up as a localizer key and upper-cases its first character for display.
        /// </summary>
        private string LocalizedPath(string path) => ((string)Localize[path]).FirstCharToUpper();

        public void Dispose()
        {
            // Removes the handler so that later navigations no longer call into this disposed
            // layout.
            NavigationManager.LocationChanged -= LocationChanged;
        }

        /// <summary>
        /// Sequence numbers are fixed literals so that the renderer can diff consecutive renders; a
        /// new element needs a new, unique number rather than a reuse of an existing one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingContainer>(0);
            builder.AddAttribute(1, "IsLoading", !isMenuLoaded || isLoading);
            builder.CloseComponent();

            builder.OpenComponent<StreamCount>(2);
            builder.AddComponentReferenceCapture(3, component => streamCountRef = (StreamCount)component);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "outer-block min-width-1260 page-full-width");
            builder.AddAttribute(6, CssScope);

            builder.OpenComponent<NavMenu>(7);
            builder.AddAttribute(8, "Class", "mb-5");
            builder.CloseComponent();

            // Header with active filters and brand image
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "overview-header d-flex justify-content-between sticky");
            builder.AddAttribute(11, CssScope);

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "overview--active-filter d-flex justify-content-between");
            builder.AddAttribute(14, CssScope);
            // The audience and platform filter summaries are hidden at poddindex.
            if (!AtPoddIndex)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "active-filter-targetgroup");
                builder.AddAttribute(17, CssScope);
                builder.AddMarkupContent(18, $"<span class=\"info-data\" {CssScope}>Vald målgrupp</span>");
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "active-filter");
                builder.AddAttribute(21, CssScope);
                // The filter values come from the query string, and each one is shown through the
                // localizer.
                if (!TargetAudienceItems.Any())
                {
                    builder.AddMarkupContent(22, $"<span {CssScope}>Ej filtrerad</span>");
                }
                foreach (var audience in TargetAudienceItems)
                {
                    builder.AddContent(23, (string)Localize[audience]);
                }
                builder.CloseElement();
                builder.CloseElement();

                // The platform filter is shown only on the infographics platform.
                if (IsInfographicsPage)
                {
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "active-filter-platform");
                    builder.AddAttribute(26, CssScope);
                    builder.AddMarkupContent(27, $"<span class=\"source\" {CssScope}>Vald plattform</span>");
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "active-filter");
                    builder.AddAttribute(30, CssScope);
                    if (!SelectedPlatformItems.Any())
                    {
                        builder.AddMarkupContent(31, $"<span {CssScope}>Plattform ej vald</span>");
                    }
                    foreach (var platform in SelectedPlatformItems)
                    {
                        builder.AddContent(32, (string)Localize[platform]);
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "overview--brand pl-45");
            builder.AddAttribute(35, CssScope);
            // Reads Model.Menu directly, so this relies on the view model always providing a Menu
            // object.
            if (!string.IsNullOrEmpty(Model.Menu.FormattedImageSrc))
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "overview--brand-image card-light d-flex  justify-content-center");
                builder.AddAttribute(38, CssScope);
                builder.OpenElement(39, "img");
                builder.AddAttribute(40, "src", Model.Menu.FormattedImageSrc);
                builder.AddAttribute(41, "alt", Model.Menu.ImageAlt);
                builder.AddAttribute(42, CssScope);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Breadcrumbs
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "breadcrumbs sticky d-flex justify-content-between align-items-center");
            builder.AddAttribute(45, CssScope);
            builder.OpenElement(46, "ul");
            builder.AddAttribute(47, "class", "d-flex");
            builder.AddAttribute(48, CssScope);
            for (var i = 0; i < breadcrumbs.Count; i++)
            {
                var crumb = breadcrumbs.ElementAt(i);
                // Crumbs labeled "b" are skipped; the first-page check treats "b" as the same
                // platform as "brand".
                if (crumb.Value.ToLower() == "b")
                    continue;

                var isLast = i == breadcrumbs.Count - 1;
                builder.OpenElement(49, "li");
                builder.AddAttribute(50, CssScope);
                builder.OpenComponent<NavLink>(51);
                // The last crumb is the current page, so its NavLink gets no href.
                if (!isLast)
                {
                    builder.AddAttribute(52, "href", crumb.Key);
                }
                builder.AddAttribute(53, "ChildContent", (RenderFragment)(content => content.AddContent(54, crumb.Value)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(55, "span");
            builder.AddAttribute(56, "class", "info-data");
            builder.AddAttribute(57, CssScope);
            builder.AddContent(58, Model.Menu.FormattedMediaCode);
            builder.CloseElement();
            builder.CloseElement();

            // Main menu
            if (IsMenuAvailable)
            {
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "overview-nav");
                builder.AddAttribute(61, "style", IsLoadingMenuStyle);
                builder.AddAttribute(62, CssScope);
                builder.OpenElement(63, "ul");
                builder.AddAttribute(64, "class", "d-flex flex-wrap align-items-center");
                builder.AddAttribute(65, CssScope);
                builder.OpenComponent<Loop<MenuItem>>(66);
                builder.AddAttribute(67, "Items", (IEnumerable<MenuItem>)Model.Menu.MenuItems);
                builder.AddAttribute(68, "ChildContent", (RenderFragment<MenuItem>)(item => content =>
                {
                    content.OpenElement(69, "li");
                    content.AddAttribute(70, CssScope);
                    content.OpenElement(71, "a");
                    content.AddAttribute(72, "href", item.Url);
                    content.AddAttribute(73, "class", IsMenuItemActiveClass(item.Name));
                    content.AddAttribute(74, "aria-pressed", IsMenuItemActiveAria(item.Name));
                    content.AddAttribute(75, CssScope);
                    content.AddContent(76, (string)Localize[item.Name]);
                    content.CloseElement();
                    content.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Sub menu
            if (!AtPoddIndex)
            {
                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "overview-nav-btns");
                builder.AddAttribute(79, "style", IsLoadingMenuStyle);
                builder.AddAttribute(80, CssScope);
                builder.OpenElement(81, "ul");
                builder.AddAttribute(82, "class", "d-flex flex-wrap");
                builder.AddAttribute(83, CssScope);
                builder.OpenComponent<Loop<MenuItem>>(84);
                builder.AddAttribute(85, "Items", (IEnumerable<MenuItem>)Model.Menu.SubMenuItems);
                builder.AddAttribute(86, "ChildContent", (RenderFragment<MenuItem>)(item => content =>
                {
                    content.OpenElement(87, "li");
                    content.AddAttribute(88, CssScope);
                    content.OpenElement(89, "a");
                    content.AddAttribute(90, "href", item.Url);
                    content.AddAttribute(91, "class", IsSubMenuItemActiveClass(item.Name));
                    content.AddAttribute(92, "aria-pressed", IsSubMenuItemActiveAria(item.Name));
                    content.AddAttribute(93, CssScope);
                    content.AddContent(94, (string)Localize[item.Name]);
                    content.CloseElement();
                    content.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Page body
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "id", "overview-body-wrapper");
            builder.AddAttribute(97, "class", "page-focus-in");
            builder.AddAttribute(98, CssScope);
            // Cascades this layout instance to the body, and the error list sits above the page
            // content inside the same cascade.
            builder.OpenComponent<CascadingValue<OverviewLayout>>(99);
            builder.AddAttribute(100, "Value", this);
            builder.AddAttribute(101, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Errors>(102);
                content.AddAttribute(103, "ErrorMessages", errorMessages);
                content.CloseComponent();
                content.AddContent(104, Body);
            }));
            builder.CloseComponent();
            builder.OpenComponent<CopyrightFooter>(105);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
