/*
 * Renders the search sidebar as a hand-built render tree and builds a pending search address,
 * `routeToSearch`, that is separate from the browser's current address until the user presses the
 * calculate button. Each filter click goes through HandleFilterNav. HandleFilterNav rewrites the
 * pending address in three builder passes: it adds the value, strips sections that are now
 * disabled, then sets time and page size. All selection, active and disabled states are worked out
 * again on every render by parsing that pending address's query string, so it is the single shared
 * state behind buttons, sections and the region map. Lookups for titles, regions and areas call
 * AppService; the region and area lookups are debounced through one shared cancellation token.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Belneno.Shared.Enums;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Services;
using Belneno.Web.Utilities;
using CurrieTechnologies.Razor.SweetAlert2;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared
{
    /// <summary>
    /// Sidebar component that only authorized users may render. Every render reads the pending
    /// route, the current base address and `auditType` to decide what is enabled, selected or
    /// hidden.
    /// </summary>
    [Authorize]
    public class Sidebar : ComponentBase
    {
        #region Fields

        /// <summary>
        /// Exact base address for which most sections, the title search and the reset button are
        /// disabled. It is compared to NavigationManager.BaseUri with plain string equality, so the
        /// trailing slash must match.
        /// </summary>
        private string poddIndexBaseUrl = "https://index.portal.example/";
        /// <summary>
        /// Second base address that is compared exactly to BaseUri. Wherever it is checked, it
        /// disables the same sections and buttons as the field above, but it does not disable the
        /// gender and age buttons.
        /// </summary>
        private string freeBaseUrl = "https://open.portal.example/";
        /// <summary>
        /// True while any AppService lookup is running. The title, region and area searches all
        /// share it, and the spinner beside the title search shows it.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Debounce delay in milliseconds for the region and area lookups. A keystroke only
        /// triggers a lookup if no newer keystroke arrives within this time.
        /// </summary>
        private int regionTimeout = 250;
        /// <summary>
        /// Pending debounce shared by the region and area boxes. Starting a lookup in either box
        /// cancels a lookup still waiting in the other.
        /// </summary>
        private CancellationTokenSource regionToken;
        /// <summary>
        /// Set by a component reference capture on the area search box.
        /// </summary>
        private InputSearch<string> refSearchAreaBtn;
        /// <summary>
        /// Set by a component reference capture on the region search box.
        /// </summary>
        private InputSearch<string> refSearchRegionBtn;
        /// <summary>
        /// Section definitions loaded once in OnInitialized. The filter sections render only after
        /// this is set.
        /// </summary>
        private BaseSideFilter filterOptions;
        /// <summary>
        /// Title search results, keyed by the address to open. When nothing matches, it holds one
        /// placeholder entry keyed by the site root.
        /// </summary>
        private Dictionary<Uri, string> searchedBaseItems;
        /// <summary>
        /// Area lookup results. When nothing matches, it holds one entry with an empty key.
        /// </summary>
        private Dictionary<string, string> searchedAreaItems;
        /// <summary>
        /// Region lookup results. When nothing matches, it holds one entry with an empty key.
        /// </summary>
        private Dictionary<string, string> searchedRegionItems;
        /// <summary>
        /// Starts true, which gives the chosen-region list the "max-height" class. The show-more
        /// button flips it.
        /// </summary>
        private bool limitSelectedRegions = true;
        /// <summary>
        /// Query parameter names come from the section enum in lower case. IsQueryParamActive
        /// lowers the name it is given and matches query keys case-sensitively, so these must be
        /// lower case.
        /// </summary>
        private string platformParam = BaseSideFilterSectionTypes.Platform.ToLoweredString();
        private string categoryParam = BaseSideFilterSectionTypes.Category.ToLoweredString();
        private string regionParam = BaseSideFilterSectionTypes.Region.ToLoweredString();
        private string genderParam = BaseSideFilterSectionTypes.Gender.ToLoweredString();
        private string ageParam = BaseSideFilterSectionTypes.Age.ToLoweredString();
        private string indexParam = BaseSideFilterSectionTypes.Index.ToLoweredString();
        /// <summary>
        /// The pending address being built. It stays null or empty until the first filter click,
        /// and then every query helper reports nothing active. The RouteToSearch property supplies
        /// a default in that case.
        /// </summary>
        private string routeToSearch;
        /// <summary>
        /// Text written into the "type" query value. SetType and OnInitialized always set it
        /// together with auditType.
        /// </summary>
        private string auditTypeString = "reach";
        /// <summary>
        /// 0, 1 or 2. The value 1 disables most print platforms and the gender and age section. The
        /// value 2 disables the region section and two platforms.
        /// </summary>
        private int auditType;
        /// <summary>
        /// True once the calculate reminder toast has been shown during the current filtering. It
        /// resets when no filter is active, so the next filtering shows the toast again.
        /// </summary>
        private bool CalculateReminderIsActive;
        /// <summary>
        /// Becomes false once the cookie check finds the hide cookie. After that the toast never
        /// fires.
        /// </summary>
        private bool showCalculateReminder = true;
        #endregion

        #region Injects

        [Inject]
        public IUrlBuilder UrlBuilder { get; set; }

        [Inject]
        public NavigationManager NavigationManager { get; set; }

        [Inject]
        public IStorageHandler StorageHandler { get; set; }
        
        [Inject]
        public IAppService AppService { get; set; }
        
        [Inject]
        public IPodService PodService { get; set; }
        
        [Inject]
        public IStringLocalizer<App> Localize { get; set; }

        [Inject]
        public SweetAlertService Swal { get; set; }

        [Inject]
        public ICookieService CookieService { get; set; }
        #endregion

        #region Event Callbacks

        /// <summary>
        /// Invoked with no argument by the toggle button at the top of the sidebar.
        /// </summary>
        [Parameter]
        public EventCallback ToggleSidebarChanged { get; set; }

        #endregion

        #region Setters

        /// <summary>
        /// Switches the audit type and clears the pending route, so filters chosen under the old
        /// type are dropped. Only types 0 and 1 navigate and set the type text. Any other value
        /// changes auditType alone.
        /// </summary>
        private void SetType(int type)
        {
            // The setter writes the field directly, so every query helper sees an empty route from
            // now on.
            RouteToSearch = string.Empty;
            
            auditType = type;

            if(type == 0)
            {
                NavigationManager.NavigateTo("/start");
                auditTypeString = "reach";
            }
            else if(type == 1)
            {
                // The circulation start address carries the same size, view, sort and direction
                // values that HandleFilterNav writes, with weekly time and type=circulation.
                NavigationManager.NavigateTo("/s?size=all&view=detailed&sort=upplaga&time=weekly&direction=desc&type=circulation");
                auditTypeString = "circulation";
            }
        }
        #endregion

        #region Lifecycle

        /// <summary>
        /// Subscribes to navigation, loads the section definitions and rebuilds the pending route
        /// from the current address. It does this by replaying every filter value found in the
        /// query through HandleFilterNav. Because each replay builds on the last, the pending route
        /// ends up holding the same selections after the same cleanup that live clicks would
        /// produce.
        /// </summary>
        protected override void OnInitialized()
        {
            // Unsubscribed in Dispose.
            NavigationManager.LocationChanged += LocationChanged;
            filterOptions = SidebarData.SidebarFilterOptions();
            // Parses the current query into a query model and converts it to lists of platforms,
            // genders, ages, regions and categories.
            var parsedQuery = NavigationManager.QueryAsObject<ReachTableQuery>().ToApiModel();

            // The audit type is taken from the address before the replay below, so the replayed
            // routes carry the type read here.
            if(NavigationManager.GetQueryParamValueEquals("type", "circulation"))
            {
                // A type other than circulation or sitetraffic leaves auditType at 0 with the text
                // "reach". That includes an absent type.
                auditType = 1;
                auditTypeString = "circulation";
            }
            else if(NavigationManager.GetQueryParamValueEquals("type", "sitetraffic"))
            {
                auditType = 2;  
                auditTypeString = "sitetraffic";   
            }

            // Replay order is platform, gender, age, region, category. A later value can clear an
            // earlier section. For example, a category in the category-disabled filter list clears
            // the category value that platforms set up. Lists that are null are skipped.
            parsedQuery.Platforms?.ForEachIfAny(x => HandleFilterNav(new KeyValuePair<string, string>("platform", x)));
            parsedQuery.Genders?.ForEachIfAny(x => HandleFilterNav(new KeyValuePair<string, string>("gender", x)));
            parsedQuery.Ages?.ForEachIfAny(x => HandleFilterNav(new KeyValuePair<string, string>("age", x)));
            parsedQuery.Regions?.ForEachIfAny(x => HandleFilterNav(new KeyValuePair<string, string>("region", x)));
            parsedQuery.Categories?.ForEachIfAny(x => HandleFilterNav(new KeyValuePair<string, string>("category", x)));
        }
        #endregion

        #region Methods

        #region Search
        /// <summary>
        /// Debounced region lookup. Typing "s", then "st" within 250 ms cancels the first timer, so
        /// only "st" is sent. The region values already in the pending route are passed along with
        /// the term.
        /// </summary>
        private void SearchRegions(string searchTerm)
        {
            if (regionToken != null)
            {
                // Cancels the waiting lookup from either box, because both share regionToken.
                ClearTimeout(regionToken);
            }

            regionToken = SetTimeout(async () =>
            {
                isLoading = true;
                string regionSectionParamName = BaseSideFilterSectionTypes.Region.ToLoweredString();
                string regionSectionParamValue = GetQueryParamValue(regionSectionParamName);
                // The current region selection is sent with the term, so the service can answer in
                // the context of regions already chosen.
                Dictionary<string, string> result = await AppService.SearchRegions(searchTerm, regionSectionParamValue);
                // A null or empty answer becomes one entry with an empty key, so the dropdown
                // shows a message rather than nothing.
                searchedRegionItems = result == null || !result.Any()
                    ? new Dictionary<string, string> { { "", "Inga träffar" } }
                    : result;
                isLoading = false;

                // Called explicitly because the callback runs from a timer continuation, not from
                // a component event.
                StateHasChanged();
            }, regionTimeout);
        }

        /// <summary>
        /// Same debounce as SearchRegions, but it calls the area lookup and fills the area
        /// dropdown. Both boxes send their choice to SelectRegion.
        /// </summary>
        private void SearchAreas(string searchTerm)
        {
            if (regionToken != null)
            {
                ClearTimeout(regionToken);
            }

            regionToken = SetTimeout(async () =>
            {
                isLoading = true;
                string regionSectionParamName = BaseSideFilterSectionTypes.Region.ToLoweredString();
                string regionSectionParamValue = GetQueryParamValue(regionSectionParamName);
                Dictionary<string, string> result = await AppService.SearchAreas(searchTerm, regionSectionParamValue);
                searchedAreaItems = result == null || !result.Any()
                    ? new Dictionary<string, string> { { "", "Inga träffar" } }
                    : result;
                isLoading = false;

                StateHasChanged();
            }, regionTimeout);
        }

        /// <summary>
        /// Handles a choice from either the region or the area dropdown. It keeps only the text
        /// before the first ";", so a key "a;b" selects "a". A key that is already in the region
        /// list (case-insensitive) is ignored instead of being sent to HandleFilterNav again.
        /// </summary>
        private void SelectRegion(string selectedKey)
        {
            string selectedRegion = selectedKey.Split(";").First();
            // The query parameter name comes from the region section definition, not from the
            // enum-based regionParam field.
            string paramKey = filterOptions.RegionSection.QueryParam;
            var isSelected = GetQueryParamValueEquals(paramKey, selectedRegion, true);

            if(isSelected)
            {
                return; 
            }

            HandleFilterNav(new KeyValuePair<string, string>(paramKey, selectedRegion));
        }

        /// <summary>
        /// Title search. It is not debounced, and MinSearch 2 on the input is left to limit calls.
        /// The input's SearchChanged callback awaits it, so the component re-renders when the
        /// results arrive.
        /// </summary>
        private async Task SearchBase(string searchTerm)
        {
            isLoading = true;
            Dictionary<Uri, string> result = await AppService.SearchBases(searchTerm);
            // The placeholder key is the site root, so choosing "no results" navigates to "/".
            searchedBaseItems = result == null || !result.Any()
                ? new Dictionary<Uri, string> { { new Uri(new Uri(NavigationManager.BaseUri), "/"), "Inga träffar" } }
                : result;
            isLoading = false;
        }

        /// <summary>
        /// Opens the chosen result on the current site. Only the path of the result address is
        /// kept, on top of the current BaseUri.
        /// </summary>
        private void SelectSearchedBase(Uri selectedKey)
        {
            string selectedBaseUrl = UrlBuilder
                .Begin(NavigationManager.BaseUri)
                .SetPath(selectedKey.AbsolutePath)
                .ToUrl();

            NavigationManager.NavigateTo(selectedBaseUrl);
        }

        #endregion

        #region QueryHelper

        /// <summary>
        /// True when any comma-separated value of the parameter starts with the given text. The
        /// comparison is case-sensitive. For example, "ab12,cd" tested with "ab" is true. The
        /// region map uses this so that a parent node shows as selected when any value that begins
        /// with its key is chosen.
        /// </summary>
        private bool GetQueryParamValueAnyStartsWith(string paramName, string startsWith, string separator = ",")
        {
            return GetQueryParamValue(paramName)
                .Split(separator)
                .Where(x => !string.IsNullOrEmpty(x))
                .Any(x => x.StartsWith(startsWith));
        }

        /// <summary>
        /// Case-insensitive comparison against the pending route. With contains set, each
        /// comma-separated value is compared on its own, so "p01,P02" matches "p02". Without it,
        /// the whole raw value must equal the text, so "p01,p02" does not match "p01".
        /// </summary>
        private bool GetQueryParamValueEquals(string paramName, string isEqualTo, bool contains = false, string separator = ",")
        {
            string queryParamValue = GetQueryParamValue(paramName);

            if (contains)
            {
                return queryParamValue
                    .Split(separator)
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Any(x => x.ToLower() == isEqualTo.ToLower());
            }

            return queryParamValue.ToLower() == isEqualTo.ToLower();
        }
        /// <summary>
        /// Reads one parameter from the pending route, never the browser address. It returns an
        /// empty string, never null, when no route is built yet or the parameter is missing.
        /// Callers can therefore split the result directly.
        /// </summary>
        private string GetQueryParamValue(string paramName)
        {
            if(string.IsNullOrEmpty(routeToSearch))
            {
                return string.Empty;
            }

            var uriBuilder = new UriBuilder(routeToSearch);

            return System.Web.HttpUtility.ParseQueryString(uriBuilder.Query)[paramName] ?? string.Empty;
        }
        /// <summary>
        /// True when any comma-separated value of the parameter equals any entry in the list,
        /// ignoring case. Empty entries on both sides are dropped, so an empty parameter is false.
        /// The config arrays in AppConfig.Sidebar are passed as the params list.
        /// </summary>
        private bool GetQueryParamValueContains(string paramName, string separator = ",", params string[] isEqualToList)
        {
            string queryParamValue = GetQueryParamValue(paramName);
            var lowerList = isEqualToList
                .Where(x => !string.IsNullOrEmpty(x))
                .Select(x => x.ToLower());

            return queryParamValue
                .Split(separator)
                .Where(x => !string.IsNullOrEmpty(x))
                .Any(x => lowerList.Contains(x.ToLower()));
        }

        /// <summary>
        /// A parameter counts as active only when its key is present and its value is not empty.
        /// "region=" is inactive.
        /// </summary>
        private bool IsQueryParamActive(string paramName)
        {
            if (string.IsNullOrEmpty(routeToSearch))
            {
                return false;
            }

            string pName = paramName.ToLower();
            var uriBuilder = new UriBuilder(routeToSearch);
            // ParseQueryString merges repeated keys into one entry, so SingleOrDefault sees each
            // key at most once.
            string queryKey = System.Web.HttpUtility
                .ParseQueryString(uriBuilder.Query)
                .AllKeys
                .SingleOrDefault(x => x == pName);

            if(queryKey == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(GetQueryParamValue(queryKey));
        }
       
        /// <summary>
        /// Applies one filter click to the pending route in three passes, and each pass reads the
        /// route left by the one before. Pass one starts from RouteToSearch, the default address if
        /// nothing is built yet. It folds the value into its comma-separated parameter, sets fixed
        /// size, view, sort, direction and type, and empties any section that the chosen value
        /// appears in a disabled-filter list for. Pass two removes the keys of every section whose
        /// disabled rule is now true. Pass three sets time and size. The conditions inside a
        /// builder chain are evaluated before that chain's ToUrl is assigned, so they all see the
        /// previous pass's route.
        /// </summary>
        private void HandleFilterNav(KeyValuePair<string, string> param)
        {
            /* Upsert route */
            routeToSearch = UrlBuilder
              .Begin(RouteToSearch)
              .SetPath("/s")
              .UpsertConcatQuery(param.Key, param.Value, true, ",")
              .UpsertQuery("size", "all")
              .UpsertQuery("view", "detailed")
              .UpsertQuery("sort", "upplaga")
              .UpsertQuery("direction", SortDirections.Desc.ToString())
              .UpsertQueryIf(AppConfig.Sidebar.CategorySectionDisabledFilters.Contains(param.Value), categoryParam, string.Empty)
              .UpsertQuery("type", auditTypeString)
              .UpsertQueryIf(AppConfig.Sidebar.GenderAgeSectionDisabledFilters.Contains(param.Value), genderParam, string.Empty)
              .UpsertQueryIf(AppConfig.Sidebar.GenderAgeSectionDisabledFilters.Contains(param.Value), ageParam, string.Empty)
              .UpsertQueryIf(AppConfig.Sidebar.RegionSectionDisabledFilters.Contains(param.Value), regionParam, string.Empty)
              .ToUrl();

            /* Remove disabled sections from route */
            routeToSearch = UrlBuilder
                .Begin(routeToSearch)
                .RemoveKeyIf(IsTypeSectionDisabled, "type", auditTypeString)
                .RemoveKeyIf(IsCategorySectionDisabled, categoryParam, string.Empty)
                .RemoveKeyIf(IsGenderAgeSectionDisabled, genderParam, string.Empty)
                .RemoveKeyIf(IsGenderAgeSectionDisabled, ageParam, string.Empty)
                .RemoveKeyIf(IsRegionSectionDisabled, regionParam, string.Empty)
                .RemoveKeyIf(IsPlatformSectionDisabled, platformParam, string.Empty)
                .ToUrl();

            // The time is daily when the platform list contains the configured print value, and
            // weekly otherwise. If gender, age or region is still active after pass two, size
            // changes from "all" to 25.
            var isDaily = GetQueryParamValueContains(platformParam, ",", AppConfig.Sidebar.Print);

            /* Upsert time-query by param */
            routeToSearch = UrlBuilder
                .Begin(routeToSearch)
                .UpsertQueryIf(isDaily, "time", TimePeriods.daily.ToString())
                .UpsertQueryIf(!isDaily, "time", TimePeriods.weekly.ToString())
                .UpsertQueryIf(IsQueryParamActive(genderParam) || IsQueryParamActive(ageParam) || IsQueryParamActive(regionParam), "size", "25")
                .ToUrl();
        }

        /// <summary>
        /// Opens the "poddindex" path, keeping the current address's other parts as the builder
        /// leaves them.
        /// </summary>
        private void NavigateToPoddIndex()
        {
            string targetRoute = UrlBuilder
                .Begin(NavigationManager.Uri)
                .SetPath("poddindex")
                .ToUrl();

            NavigationManager.NavigateTo(targetRoute);
        }

        #endregion

        #region Timeout

        /// <summary>
        /// Runs the action once after the delay unless the returned source is cancelled first.
        /// Cancelling before the delay ends cancels the continuation itself. The flag check covers
        /// a cancel that comes just as the delay finishes. The action runs on a thread-pool
        /// continuation, not on the renderer's context.
        /// </summary>
        private CancellationTokenSource SetTimeout(Action action, int timeout)
        {
            var cts = new CancellationTokenSource();
            var ct = cts.Token;

            Task.Delay(timeout).ContinueWith(task =>
            {
                if (!ct.IsCancellationRequested)
                {
                    action();
                }

            }, ct);

            return cts;
        }
        #endregion

        #region Buttons

        /// <summary>
        /// Resets to the start page and drops the pending route, so the next filter click begins
        /// from the default address.
        /// </summary>
        private void Clear()
        {
            RouteToSearch = string.Empty;
            NavigationManager.NavigateTo("/start");
        }

        /// <summary>
        /// Navigates to the pending route, or to the default address if nothing is built. The
        /// session flag IsSearchLoad=1 is stored first, so it is in place before the target page
        /// loads.
        /// </summary>
        private void Search()
        {
            StorageHandler.UpsertSessionItem<int>("IsSearchLoad", 1);
            NavigationManager.NavigateTo(RouteToSearch);
        }

        #endregion

        #region Misc

        private void ClearTimeout(CancellationTokenSource cts)
        {
            cts.Cancel();
        }

        private void ToggleNavMenu()
        {
            ToggleSidebarChanged.InvokeAsync();
        }

        private void ToggleLimitSelectedRegions()
        {
            limitSelectedRegions = !limitSelectedRegions;
        }

        /// <summary>
        /// Re-renders after every navigation, because many properties read NavigationManager.Uri
        /// and BaseUri.
        /// </summary>
        private void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            StateHasChanged();
        }

        private void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }
        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers are fixed literals, so the diff can match elements between renders. The
        /// child fragments are wrapped in regions, or are whole fragments, so each can number from
        /// 0 without clashing with this method's numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-sidebar large-sidebar relative d-flex");

            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "class", "sidebar--toggle");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "sidebar-wide relative d-flex flex-column");
            builder.AddContent(7, SearchContent);
            builder.AddContent(8, CalculateContent);

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "sidebar-filters pl-3 ml-1");
            // Skips the filter sections until OnInitialized has loaded the definitions.
            if (filterOptions != null)
            {
                builder.AddContent(11, FilterSectionsContent);
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Title search box with a spinner placed over its right edge. The box is disabled on the
        /// two special base addresses and on index pages.
        /// </summary>
        private RenderFragment SearchContent => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sidebar--search");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "search-field");
            builder.AddAttribute(4, "style", "position:relative;");

            builder.OpenComponent<InputSearch<Uri>>(5);
            builder.AddAttribute(6, "Items", searchedBaseItems);
            builder.AddAttribute(7, "SearchChanged", EventCallback.Factory.Create<string>(this, SearchBase));
            builder.AddAttribute(8, "SelectedChanged", EventCallback.Factory.Create<Uri>(this, SelectSearchedBase));
            builder.AddAttribute(9, "MinSearch", 2);
            builder.AddAttribute(10, "IsDisabled", IsSearchDisabled || IsIndexPageActive);
            builder.AddAttribute(11, "Class", "radius-20");
            builder.AddAttribute(12, "Placeholder", "Titel, mediehus, varumärke eller sökord...");
            builder.AddAttribute(13, "AriaLabel", "Titel, mediehus, varumärke eller sökord...");
            builder.CloseComponent();

            builder.OpenComponent<Loading>(14);
            builder.AddAttribute(15, "IsLoading", isLoading);
            builder.AddAttribute(16, "Style", "position:absolute;top:10px;right:16px;");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Calculate and reset buttons. Reading IsCalculateDisabled here is what can show the
        /// calculate reminder toast, so the toast is driven by rendering. Calculate gets the
        /// highlight class "button-calculate" only while a filter is active.
        /// </summary>
        private RenderFragment CalculateContent => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sidebar--calculate");

            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "disabled", IsCalculateDisabled);
            builder.AddAttribute(4, "class", "text-btn sidebar" + (IsFiltering ? " button-calculate" : "") + " mr-2");
            builder.AddAttribute(5, "aria-pressed", "false");
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Search));
            builder.AddContent(7, "Beräkna");
            builder.CloseElement();

            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "disabled", IsClearDisabled);
            builder.AddAttribute(10, "class", "text-btn sidebar no-background");
            builder.AddAttribute(11, "aria-pressed", "false");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddContent(13, "Återställ");
            builder.CloseElement();

            builder.OpenComponent<Info>(14);
            builder.AddAttribute(15, "Large", false);
            builder.AddAttribute(16, "class", "ml-2");
            builder.AddAttribute(17, "TextTemplate", CalculateInfoText);
            builder.CloseComponent();

            builder.CloseElement();
        };

        /// <summary>
        /// Static help markup that every sidebar instance shares. It is added as raw markup, not
        /// encoded text.
        /// </summary>
        private static readonly RenderFragment CalculateInfoText = builder =>
        {
            builder.AddMarkupContent(0, "<p>Karta - Print<br>Antal individer 16 – 80 år av befolkningen i vald region som läst publikationen. Baserat på ORVESTO Konsument senaste helårssiffror.</p>");
            builder.AddMarkupContent(1, "<p>Karta - Digital<br>Antal individer 16 – 80 år av befolkningen i vald region som läst publikationen. Baserat på ORVESTO Internet senaste mätning.</p>");
            builder.AddMarkupContent(2, "<p>Kön / ålder - Print<br>Antal individer 16 – 80 år av befolkningen i vald region som läst publikationen. Baserat på ORVESTO Konsument senaste helårssiffror.</p>");
            builder.AddMarkupContent(3, "<p>Kön / ålder - Digitalt<br>Antal individer 16 – 80 år av befolkningen i vald målgrupp som besökt webbplatsen. Baserat på ORVESTO internet senaste mätning.</p>");
        };

        /// <summary>
        /// Adds the six sections in a fixed order, each in its own region numbered 0 to 5. Every
        /// section except index is also disabled on index pages. The type section always reports
        /// active, and each other section is active when one of its parameters has a value.
        /// </summary>
        private RenderFragment FilterSectionsContent => builder =>
        {
            var genderAge = filterOptions.GenderAgeSections;

            AddSection(builder, 0, filterOptions.TypeSection.Type, IsTypeSectionDisabled || IsIndexPageActive, true, TypeSectionContent);
            AddSection(builder, 1, filterOptions.PlatformSection.Type, IsPlatformSectionDisabled || IsIndexPageActive, IsQueryParamActive(filterOptions.PlatformSection.QueryParam), PlatformSectionContent);
            AddSection(builder, 2, genderAge.Type, IsGenderAgeSectionDisabled || IsIndexPageActive, IsQueryParamActive(genderAge.GenderSection.QueryParam) || IsQueryParamActive(genderAge.AgeSection.QueryParam), GenderAgeSectionContent);
            AddSection(builder, 3, filterOptions.RegionSection.Type, IsRegionSectionDisabled || IsIndexPageActive, IsQueryParamActive(filterOptions.RegionSection.QueryParam), RegionSectionContent);
            AddSection(builder, 4, filterOptions.IndexSection.Type, IsIndexSectionDisabled, IsQueryParamActive(filterOptions.IndexSection.QueryParam), IndexSectionContent);
            AddSection(builder, 5, filterOptions.CategorySection.Type, IsCategorySectionDisabled || IsIndexPageActive, IsQueryParamActive(filterOptions.CategorySection.QueryParam), CategorySectionContent);
        };

        /// <summary>
        /// Lists the audit types 0 and 1 as radio-style links, then a link for every index section
        /// item. Those links navigate straight to the item key rather than changing the pending
        /// route.
        /// </summary>
        private RenderFragment TypeSectionContent => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column");
            builder.AddAttribute(2, "style", "padding: 0 10px; gap: 6px; font-size: var(--font-size-small);");
            AddAuditTypeLink(builder, 3, 0, " ORVESTO");
            AddAuditTypeLink(builder, 4, 1, " Upplaga/Distribution");
            AddLoop(builder, 5, filterOptions.IndexSection.FilterItems, IndexLink);
            builder.CloseElement();
        };

        /// <summary>
        /// One audit type link wrapped in its own region. The lambda captures this call's type, so
        /// each link passes its own value to SetType. The filled dot icon marks the type that
        /// equals auditType.
        /// </summary>
        private void AddAuditTypeLink(RenderTreeBuilder builder, int sequence, int type, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.OpenElement(1, "a");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetType(type)));
            builder.OpenElement(3, "i");
            builder.AddAttribute(4, "class", "fas " + (auditType == type ? "fa-dot-circle" : "fa-circle"));
            builder.CloseElement();
            builder.AddContent(5, text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The item key doubles as the navigation target and the localization key for the label.
        /// </summary>
        private RenderFragment<BaseSideFilterItem> IndexLink => item => builder =>
        {
            builder.OpenElement(0, "div");
            builder.OpenElement(1, "a");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(item.Key)));
            builder.AddMarkupContent(3, "<i class=\"fas fa-circle\"></i> ");
            builder.AddContent(4, Localize[item.Key].Value);
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Splits platform items into two columns by IsLeftColumn. Every platform item must have
        /// IsLeftColumn set, because .Value on a null throws InvalidOperationException.
        /// </summary>
        private RenderFragment PlatformSectionContent => builder =>
        {
            var items = filterOptions.PlatformSection.FilterItems;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-content-between");
            AddColumn(builder, 2, "filter--column d-flex flex-column align-items-start", items.Where(x => x.IsLeftColumn.Value).ToList(), PlatformButton);
            AddColumn(builder, 3, "filter--column d-flex flex-column align-items-start", items.Where(x => !x.IsLeftColumn.Value).ToList(), PlatformButton);
            builder.CloseElement();
        };

        /// <summary>
        /// Platform buttons always pass an explicit disabled state from the per-item rules in
        /// IsPlatformItemsDisabled.
        /// </summary>
        private RenderFragment<BaseSideFilterItem> PlatformButton => item =>
            FilterButton(filterOptions.PlatformSection.QueryParam, item.Key, IsPlatformItemsDisabled(item.Key));

        /// <summary>
        /// Gender buttons form one row. Age items go into three columns: IsLeftColumn true on the
        /// left, unset in the middle, and false on the right. Unlike the platform columns, this
        /// split accepts items with no column value.
        /// </summary>
        private RenderFragment GenderAgeSectionContent => builder =>
        {
            var genderAge = filterOptions.GenderAgeSections;
            var ageItems = genderAge.AgeSection.FilterItems;
            const string ageColumnClass = "filter--column cols-3 d-flex flex-column align-items-start";

            builder.AddMarkupContent(0, "<div class=\"sidebar--label\">Kön</div>");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "d-flex justify-content-between");
            AddLoop(builder, 3, genderAge.GenderSection.FilterItems, GenderButton);
            builder.CloseElement();

            builder.AddMarkupContent(4, "<div class=\"sidebar--label\">Ålder</div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex justify-content-between");
            AddColumn(builder, 7, ageColumnClass, ageItems.Where(x => x.IsLeftColumn.HasValue && x.IsLeftColumn.Value).ToList(), AgeButton);
            AddColumn(builder, 8, ageColumnClass, ageItems.Where(x => !x.IsLeftColumn.HasValue).ToList(), AgeButton);
            AddColumn(builder, 9, ageColumnClass, ageItems.Where(x => x.IsLeftColumn.HasValue && !x.IsLeftColumn.Value).ToList(), AgeButton);
            builder.CloseElement();
        };

        private RenderFragment<BaseSideFilterItem> GenderButton => item => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "filter--column d-flex flex-column align-items-start");
            // Gender and age buttons are disabled only on the first special base address. The
            // section-level rules cover the other cases.
            builder.AddContent(2, FilterButton(filterOptions.GenderAgeSections.GenderSection.QueryParam, item.Key, NavigationManager.BaseUri.Equals(poddIndexBaseUrl)));
            builder.CloseElement();
        };

        private RenderFragment<BaseSideFilterItem> AgeButton => item =>
            FilterButton(filterOptions.GenderAgeSections.AgeSection.QueryParam, item.Key, NavigationManager.BaseUri.Equals(poddIndexBaseUrl));

        /// <summary>
        /// Region map, chosen-region chips, a region lookup box and an area lookup box. The chips
        /// appear only when the pending route has a region value. Clicking a chip sends that region
        /// key back through HandleFilterNav.
        /// </summary>
        private RenderFragment RegionSectionContent => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sidebar--sweden");
            builder.AddAttribute(2, "style", "display: flex; justify-content: center; align-items: center; position: relative;");
            builder.OpenComponent<RegionMap>(3);
            builder.AddAttribute(4, "ChildContent", RegionMapNodes);
            builder.CloseComponent();
            builder.CloseElement();

            if (!string.IsNullOrEmpty(GetQueryParamValue("region")))
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "sidebar--regions-chosen");

                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "active-filters light " + LimitSelectedRegionsClass);
                // SelectedRegions is rebuilt from the query on each access. The loop variable is
                // captured fresh on each pass, so each chip passes its own key.
                foreach (var selectedRegion in SelectedRegions)
                {
                    builder.OpenElement(9, "button");
                    builder.AddAttribute(10, "class", "link-btn");
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleFilterNav(new KeyValuePair<string, string>("region", selectedRegion.Key))));
                    builder.AddContent(12, selectedRegion.Value);
                    builder.CloseElement();
                }
                builder.CloseElement();

                // The show-more toggle appears only from seven chosen regions up.
                if (LimitSelectedRegionsButtonVisible)
                {
                    builder.OpenElement(13, "button");
                    builder.AddAttribute(14, "class", "link-btn more");
                    builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleLimitSelectedRegions));
                    builder.AddContent(16, LimitSelectedRegionsButtonText);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "sidebar--regions mr-2 ml-2");
            builder.OpenComponent<InputSearch<string>>(19);
            builder.AddAttribute(20, "Items", searchedRegionItems);
            builder.AddAttribute(21, "SearchChanged", EventCallback.Factory.Create<string>(this, SearchRegions));
            builder.AddAttribute(22, "SelectedChanged", EventCallback.Factory.Create<string>(this, SelectRegion));
            builder.AddAttribute(23, "Class", "radius-20");
            builder.AddAttribute(24, "Placeholder", "Välj region(er)");
            builder.AddAttribute(25, "AriaLabel", "Välj region");
            builder.AddAttribute(26, "IsDisabled", IsRegionDisabled);
            // The cast is needed because the capture callback receives the component as object.
            builder.AddComponentReferenceCapture(27, reference => refSearchRegionBtn = (InputSearch<string>)reference);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "sidebar--regions mt-3 mr-2 ml-2");
            builder.OpenComponent<InputSearch<string>>(30);
            builder.AddAttribute(31, "Items", searchedAreaItems);
            builder.AddAttribute(32, "SearchChanged", EventCallback.Factory.Create<string>(this, SearchAreas));
            builder.AddAttribute(33, "SelectedChanged", EventCallback.Factory.Create<string>(this, SelectRegion));
            builder.AddAttribute(34, "Class", "radius-20");
            builder.AddAttribute(35, "Placeholder", "eller kommun(er) / ort(er)");
            builder.AddAttribute(36, "AriaLabel", "Välj kommun");
            builder.AddAttribute(37, "IsDisabled", IsAreaDisabled);
            builder.AddComponentReferenceCapture(38, reference => refSearchAreaBtn = (InputSearch<string>)reference);
            builder.CloseComponent();
            builder.CloseElement();
        };

        private RenderFragment RegionMapNodes => builder =>
            AddLoop(builder, 0, filterOptions.RegionSection.FilterItems, RegionNode);

        /// <summary>
        /// One map node for each region item. It counts as selected when any chosen region starts
        /// with the node's key, and clicking it sends that key to HandleFilterNav.
        /// </summary>
        private RenderFragment<RegionData> RegionNode => item => builder =>
        {
            string queryParam = filterOptions.RegionSection.QueryParam;

            builder.OpenComponent<RegionMapNode>(0);
            builder.AddAttribute(1, "Region", item);
            // The dispatched pair is ignored. The node's own key and the section's parameter name,
            // captured when the fragment is built, are used instead.
            builder.AddAttribute(2, "OnSelectedChanged", EventCallback.Factory.Create<KeyValuePair<string, string>>(this, () => HandleFilterNav(new KeyValuePair<string, string>(queryParam, item.Key))));
            builder.AddAttribute(3, "IsSelected", GetQueryParamValueAnyStartsWith(queryParam, item.Key));
            builder.AddAttribute(4, "IsDisabled", IsRegionDisabled);
            builder.CloseComponent();
        };

        private RenderFragment IndexSectionContent => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-content-between");
            // Index items go into a single column, and their buttons navigate rather than filter.
            AddColumn(builder, 2, "filter--column d-flex flex-column align-items-start", filterOptions.IndexSection.FilterItems, IndexButton);
            builder.CloseElement();
        };

        private RenderFragment<BaseSideFilterItem> IndexButton => item => builder =>
        {
            RenderFragment label = content => content.AddContent(0, Localize[item.Key].Value);

            builder.OpenComponent<SectionButton>(0);
            builder.AddAttribute(1, "OnSelectedChanged", EventCallback.Factory.Create<KeyValuePair<string, string>>(this, () => NavigationManager.NavigateTo(item.Key)));
            // An index button counts as selected when the first path segment of the current
            // address contains the item key, not when the pending route does.
            builder.AddAttribute(2, "IsSelected", NavigationManager.PathAtContains(0, item.Key));
            builder.AddAttribute(3, "ChildContent", label);
            builder.CloseComponent();
        };

        private RenderFragment CategorySectionContent => builder =>
        {
            var items = filterOptions.CategorySection.FilterItems;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-content-between");
            AddColumn(builder, 2, "filter--column d-flex flex-column align-items-start", items.Where(x => x.IsLeftColumn.Value).ToList(), CategoryButton);
            AddColumn(builder, 3, "filter--column d-flex flex-column align-items-start", items.Where(x => !x.IsLeftColumn.Value).ToList(), CategoryButton);
            builder.CloseElement();
        };

        private RenderFragment<BaseSideFilterItem> CategoryButton => item =>
            FilterButton(filterOptions.CategorySection.QueryParam, item.Key);

        /// <summary>
        /// Shared button for platform, gender, age and category values. Clicking it sends the
        /// parameter and key to HandleFilterNav. It shows as selected when the key is one of the
        /// comma-separated values, ignoring case.
        /// </summary>
        private RenderFragment FilterButton(string queryParam, string key, bool? isDisabled = null) => builder =>
        {
            RenderFragment label = content => content.AddContent(0, Localize[key].Value);

            builder.OpenComponent<SectionButton>(0);
            builder.AddAttribute(1, "OnSelectedChanged", EventCallback.Factory.Create<KeyValuePair<string, string>>(this, () => HandleFilterNav(new KeyValuePair<string, string>(queryParam, key))));
            builder.AddAttribute(2, "IsSelected", GetQueryParamValueEquals(queryParam, key, true));
            // A null isDisabled adds no attribute, so SectionButton keeps its own default.
            // Category buttons rely on this.
            if (isDisabled.HasValue)
            {
                builder.AddAttribute(3, "IsDisabled", isDisabled.Value);
            }
            builder.AddAttribute(4, "ChildContent", label);
            builder.CloseComponent();
        };

        /// <summary>
        /// Wraps a SidebarSection in its own region, so callers can pass any sequence without
        /// clashing with the numbers inside.
        /// </summary>
        private static void AddSection(RenderTreeBuilder builder, int sequence, BaseSideFilterSectionTypes type, bool isDisabled, bool isActive, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SidebarSection>(0);
            builder.AddAttribute(1, "Type", type);
            builder.AddAttribute(2, "IsDisabled", isDisabled);
            builder.AddAttribute(3, "IsActive", isActive);
            builder.AddAttribute(4, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddColumn(RenderTreeBuilder builder, int sequence, string cssClass, IEnumerable<BaseSideFilterItem> items, RenderFragment<BaseSideFilterItem> template)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            AddLoop(builder, 2, items, template);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the template once per item through the Loop component, wrapped in a region for
        /// the same numbering reason as AddSection.
        /// </summary>
        private static void AddLoop<TItem>(RenderTreeBuilder builder, int sequence, IEnumerable<TItem> items, RenderFragment<TItem> template)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<Loop<TItem>>(0);
            builder.AddAttribute(1, "Items", items);
            builder.AddAttribute(2, "ChildContent", template);
            builder.CloseComponent();
            builder.CloseRegion();
        }
        #endregion

        #endregion

        #region Properties

        #region Button Properties

        /// <summary>
        /// Both special base addresses disable the title search and the reset button. The two
        /// checks are identical.
        /// </summary>
        public bool IsSearchDisabled => NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || NavigationManager.BaseUri.Equals(freeBaseUrl);
        public bool IsClearDisabled => NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || NavigationManager.BaseUri.Equals(freeBaseUrl);
        
        /// <summary>
        /// True when any of the platform, gender, age, region, index or category parameters has a
        /// value in the pending route.
        /// </summary>
        public bool IsFiltering {
            get{
                return IsQueryParamActive(platformParam) || 
                        IsQueryParamActive(genderParam) || 
                        IsQueryParamActive(ageParam) || 
                        IsQueryParamActive(regionParam) || 
                        IsQueryParamActive(indexParam) ||
                        IsQueryParamActive(categoryParam);}}

        /// <summary>
        /// Has a side effect: each read starts the cookie check and may show the reminder toast.
        /// While filtering, the toast fires once, sets CalculateReminderIsActive, and stays quiet
        /// until no filter is active again. Calculate is enabled exactly when a filter is active.
        /// </summary>
        public bool IsCalculateDisabled {
            get{
                var INT_CALCULATE_REMINDER_LIFETIME = 3000;
                // Not awaited. The showCalculateReminder value tested below is whatever an earlier
                // cookie check left, and on the first read it is still true.
                UpdateCalculateReminderAsync();

                if (IsFiltering && !CalculateReminderIsActive &&showCalculateReminder)
                {
                    // A 3000 ms toast with no buttons. The checkbox in its markup calls the page
                    // script hideCalculateReminder when clicked. This getter itself does no more
                    // than test whether the cookie hidecalculatereminder exists.
                    Swal.FireAsync(new SweetAlertOptions
                                {
                                Toast = true,
                                Title = "",
                                Html = "<div style='font-size:14px;'><p>Glöm inte att klicka på beräkna!</p><p><input type='checkbox' style='cursor:pointer;' onclick='hideCalculateReminder();' /> Visa inte igen</p></div>",
                                Background = "#333",
                                Color = "#ececec",
                                Icon = SweetAlertIcon.Info,
                                ShowCancelButton = false,
                                ShowConfirmButton = false,
                                Position="top-start",
                                Timer = INT_CALCULATE_REMINDER_LIFETIME
                            });

                    CalculateReminderIsActive = true;
                    }
                else if (!IsFiltering)
                {
                    CalculateReminderIsActive = false; 
                }
                return !IsFiltering;
                }
            }

        /// <summary>
        /// Sets showCalculateReminder from the hidecalculatereminder cookie. The delay runs after
        /// the flag is set, so it holds up nothing the caller waits on.
        /// </summary>
        private async void UpdateCalculateReminderAsync()
        {
            bool itemExist = await CookieService.CookieExists("hidecalculatereminder");
            showCalculateReminder = !itemExist;
            await Task.Delay(1000); // Delay update a bit for less "flickering"
        }
        #endregion

        #region Navigation Properties

        /// <summary>
        /// With no pending route, it returns a default built from the current address: path "/s",
        /// the query cleared, then size all, detailed view, sorted by "upplaga", weekly, ascending.
        /// HandleFilterNav overwrites the direction with descending on the first click.
        /// </summary>
        public string RouteToSearch
        {
            get
            {
                if (string.IsNullOrEmpty(routeToSearch))
                {
                    return UrlBuilder
                        .Begin(NavigationManager.Uri)
                        .SetPath("/s")
                        .SetQueryString(string.Empty)
                        .UpsertQuery("size", "all")
                        .UpsertQuery("view", "detailed")
                        .UpsertQuery("sort", "upplaga")
                        .UpsertQuery("time", TimePeriods.weekly.ToString())
                        .UpsertQuery("direction", SortDirections.Asc.ToString()).ToUrl();
                }

                return routeToSearch;
            }
            set => routeToSearch = value;
        }
        #endregion

        #region Filter Properties

        /// <summary>
        /// Maps each chosen region key to its localized label, built from the query on every read.
        /// With no region value, the split yields one empty key, so callers check the raw value
        /// first.
        /// </summary>
        public Dictionary<string, string> SelectedRegions
        {
            get
            {
                string[] activeRegions = GetQueryParamValue("region").Split(",");

                // Map to the client culture ("stockholm" -> "Stockholm", etc)
                return activeRegions.ToDictionary(x => x, x => Localize[x].Value);
            }
        }

        public string LimitSelectedRegionsClass => limitSelectedRegions ? "max-height" : null;
        public string LimitSelectedRegionsButtonText => !limitSelectedRegions ? "Visa färre" : "Visa fler";

        public bool LimitSelectedRegionsButtonVisible
        {
            get
            {
                // Fewer than seven chosen regions hide the toggle. Six regions give false and
                // seven give true.
                if (SelectedRegions.IsNullOrEmpty() || SelectedRegions.Count < 7)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
        #region Section disabled when?

        // They can still select categories, but we have to alter route after that

        private bool IsTypeSectionDisabled =>
            NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
            NavigationManager.BaseUri.Equals(freeBaseUrl) ||
            IsQueryParamActive(categoryParam);

        /// <summary>
        /// Shared by the type section above: both are disabled on the special base addresses or
        /// while a category is chosen. Category and platform exclude each other, because the
        /// category section is in turn disabled while a platform is chosen.
        /// </summary>
        private bool IsPlatformSectionDisabled =>
            NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
            NavigationManager.BaseUri.Equals(freeBaseUrl) ||
            IsQueryParamActive(categoryParam);

        // They can still select platforms, but we will have to alter route after that
        private bool IsGenderAgeSectionDisabled =>
            NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
            NavigationManager.BaseUri.Equals(freeBaseUrl) ||
            IsQueryParamActive(categoryParam) ||
            GetQueryParamValueContains(platformParam, ",", AppConfig.Sidebar.GenderAgeSectionDisabledFilters) ||
            auditType == 1 || auditType == 2;

        /// <summary>
        /// Like the gender and age rule above, this checks the configured platform list, but for
        /// region. Only audit type 2 disables it, while gender and age are disabled under both 1
        /// and 2.
        /// </summary>
        private bool IsRegionSectionDisabled =>
            NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
            NavigationManager.BaseUri.Equals(freeBaseUrl) ||
            IsQueryParamActive(categoryParam) ||
            GetQueryParamValueContains(platformParam, ",", AppConfig.Sidebar.RegionSectionDisabledFilters) ||
            auditType == 2;

        /// <summary>
        /// The index section ignores the base address and audit type. Any chosen platform,
        /// category, region, gender or age disables it.
        /// </summary>
        private bool IsIndexSectionDisabled =>
            IsQueryParamActive(platformParam) ||
            IsQueryParamActive(categoryParam) ||
            IsQueryParamActive(regionParam) ||
            IsQueryParamActive(genderParam) ||
            IsQueryParamActive(ageParam);

        // They can still select platforms, but we have to alter route after that
        private bool IsCategorySectionDisabled =>
            NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
            NavigationManager.BaseUri.Equals(freeBaseUrl) ||
            IsQueryParamActive(platformParam) ||
            IsQueryParamActive(regionParam) ||
            IsQueryParamActive(indexParam) ||
            IsQueryParamActive(genderParam) ||
            IsQueryParamActive(ageParam);
        #endregion

        #region Filter disabled when?

        /// <summary>
        /// Checks the first chosen region key. If it has exactly seven characters, the region box
        /// is disabled; if it has exactly three, the area box below is. With no region chosen, the
        /// split gives one empty string of length 0, so neither box is disabled that way.
        /// </summary>
        private bool IsRegionDisabled => 
            IsQueryParamActive(categoryParam) || 
            GetQueryParamValue("region")?.Split(",")?.FirstOrDefault()?.Length == 7;

        private bool IsAreaDisabled => 
            IsQueryParamActive(categoryParam) || 
            GetQueryParamValue("region")?.Split(",").FirstOrDefault()?.Length == 3;
        #endregion

        #region Conditional style props

        /// <summary>
        /// True when the first path segment contains "poddindex" or "radio". Most sections and the
        /// title search are disabled then.
        /// </summary>
        private bool IsIndexPageActive =>
            NavigationManager.PathAtContains(0, "poddindex") ||
            NavigationManager.PathAtContains(0, "radio");

        /// <summary>
        /// Per-item rules for platform buttons. Unknown keys stay enabled and "p11" is always
        /// disabled. Most items are disabled once "p15" or "p11" is in the platform list. "p15" is
        /// disabled when another platform without "p15" is chosen, or when any other filter is set.
        /// For example, with platform=p15, "p01" is disabled because the list contains p15, while
        /// "p15" stays clickable. With platform=p01, "p15" is disabled.
        /// </summary>
        private bool IsPlatformItemsDisabled(string paramValue) => paramValue switch
        {
            "p01" => 
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) || 
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p02" => 
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p03" => 
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),
                
            "p04" => 
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p05" => 
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p06" =>
                auditType == 2 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) || 
                GetQueryParamValueContains(platformParam, ",", "p15", "p11") ||
                IsQueryParamActive(categoryParam),

            "p07" =>
                auditType == 2 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p08" =>
                auditType == 1 || 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11") ||
                IsQueryParamActive(categoryParam),

            "p09" =>
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) || 
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11") ||
                IsQueryParamActive(regionParam) ||
                IsQueryParamActive(ageParam) ||
                IsQueryParamActive(genderParam) ||
                IsQueryParamActive(categoryParam),

            "p10" => 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11") ||
                IsQueryParamActive(regionParam) ||
                IsQueryParamActive(ageParam) ||
                IsQueryParamActive(genderParam),

            "p11" => true,

            "p12" => 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11") ||
                IsQueryParamActive(regionParam) ||
                IsQueryParamActive(ageParam) ||
                IsQueryParamActive(genderParam) ||
                IsQueryParamActive(categoryParam),

            "p13" => 
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p14" =>
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            "p15" =>
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                (IsQueryParamActive(platformParam) && !GetQueryParamValueContains(platformParam, ",", "p15")) ||
                IsQueryParamActive(regionParam) ||
                IsQueryParamActive(ageParam) ||
                IsQueryParamActive(genderParam) ||
                IsQueryParamActive(categoryParam),

            "p16" =>
                NavigationManager.BaseUri.Equals(poddIndexBaseUrl) ||
                NavigationManager.BaseUri.Equals(freeBaseUrl) ||
                GetQueryParamValueContains(platformParam, ",", "p15", "p11"),

            _ => false
        };
        #endregion

        #endregion
    }
}
