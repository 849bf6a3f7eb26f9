/*
 * Renders the filter bar of the podcast index: a type-ahead search box, six dropdown filters, a
 * reset button and two buttons that switch between the full list and the top-20 view. None of the
 * filters keeps its own field: every dropdown value, disabled flag and pressed state is read back
 * from the current URL. Each handler builds a new URL through IUrlBuilder and navigates to it, and
 * the component then re-renders from the new query. Only the search box has local state:
 * keystrokes are debounced through TimeoutHelper, and the results are stored in a dictionary that
 * the InputSearch child renders. Model supplies the option lists.
 */
#nullable disable
#pragma warning disable 1591

namespace Belneno.Web.Features.PoddIndex
{
    using Belneno.Shared.Enums;
    using Belneno.Web.Builders;
    using Belneno.Web.Extensions;
    using Belneno.Web.Models.ViewModels;
    using Belneno.Web.Services;
    using Belneno.Web.Shared;
    using Belneno.Web.Utilities;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Localization;

    [Authorize]
    public class Search : ComponentBase
    {
        /// <summary>
        /// Must be set before the first render, because BuildRenderTree enumerates Suppliers,
        /// Networks, Podcasts, Years and Weeks with no null check.
        /// </summary>
        [Parameter]
        public SearchPodVM Model { get; set; } = null!;

        [Inject] private IUrlBuilder UrlBuilder { get; set; } = null!;

        [Inject] private IPodService PodService { get; set; } = null!;

        [Inject] private NavigationManager NavigationManager { get; set; } = null!;

        /// <summary>
        /// Maps each result's URL to its display label and is handed to InputSearch as Items.
        /// GetSearched replaces the whole dictionary rather than changing it in place.
        /// </summary>
        private Dictionary<Uri, string> searchedPodcasts = new();
        /// <summary>
        /// Handle of the pending debounced search, kept so the next keystroke can clear it before
        /// scheduling another.
        /// </summary>
        private CancellationTokenSource searchToken;
        /// <summary>
        /// Delay handed to TimeoutHelper.SetTimeout on every keystroke; only input that stays
        /// unchanged this long reaches PodService.
        /// </summary>
        private int searchTimeout = 250;
        /// <summary>
        /// True while a search request is awaited; it disables the two mode buttons and the reset
        /// button.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Markup is built by hand, so each sequence number is tied to one source position and must
        /// stay stable between renders for the diff to match frames. Inside the loops the same
        /// numbers repeat on every iteration, as required.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "section-filter");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "search-field");
            builder.OpenComponent<InputSearch<Uri>>(4);
            // The field is read at render time, so a dictionary assigned later by GetSearched
            // reaches the child only on the next render.
            builder.AddAttribute(5, "Items", searchedPodcasts);
            builder.AddAttribute(6, "SearchChanged", EventCallback.Factory.Create<string>(this, GetSearched));
            builder.AddAttribute(7, "SelectedChanged", EventCallback.Factory.Create<Uri>(this, SelectSearched));
            builder.AddAttribute(8, "Class", "search--input");
            builder.AddAttribute(9, "Placeholder", "Distributör, Publicist, Podcast");
            // The free-text search is locked whenever a supplier, network or podcast filter is in
            // the query string.
            builder.AddAttribute(10, "IsDisabled", IsDisabledSearch);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n    ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "index-filters cols-7 d-flex");

            builder.OpenElement(14, "select");
            builder.AddAttribute(15, "id", "supplier-filter");
            builder.AddAttribute(16, "name", "supplier");
            // The supplier filter is locked once a network or podcast filter is active, and the
            // network filter is locked once a podcast is chosen. From then on the user can only
            // narrow further or use reset.
            builder.AddAttribute(17, "disabled", NavigationManager.IsQueryParamActiveAny("networkId", "podcastId"));
            // Binding value to the query parameter makes the dropdown show whatever the URL holds
            // after navigation, not the last click.
            builder.AddAttribute(18, "value", NavigationManager.GetQueryParamValue("supplierId"));
            // e.Value is the value attribute of the chosen option, which is the dictionary key
            // written below.
            builder.AddAttribute(19, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("supplierId", e.Value.ToString()))));
            // Disabled, preselected placeholder with an empty value; it is what shows when the
            // query has no supplierId.
            builder.OpenElement(20, "option");
            builder.AddAttribute(21, "disabled", "disabled");
            builder.AddAttribute(22, "selected", "selected");
            builder.AddAttribute(23, "value");
            builder.AddMarkupContent(24, "Välj distributör...");
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n            ");
            // Key becomes the option value stored in the query string and Value is the visible
            // label.
            foreach (var item in Model.Suppliers)
            {
                builder.OpenElement(29, "option");
                builder.AddAttribute(30, "value", item.Key);
                builder.AddContent(31, item.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(32, "\r\n        ");

            builder.OpenElement(33, "select");
            builder.AddAttribute(34, "id", "publisher-filter");
            builder.AddAttribute(35, "name", "publisher");
            builder.AddAttribute(36, "disabled", NavigationManager.IsQueryParamActive("podcastId"));
            builder.AddAttribute(37, "value", NavigationManager.GetQueryParamValue("networkId"));
            builder.AddAttribute(38, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("networkId", e.Value.ToString()))));
            builder.OpenElement(39, "option");
            builder.AddAttribute(40, "disabled", "disabled");
            builder.AddAttribute(41, "selected", "selected");
            builder.AddAttribute(42, "value");
            builder.AddMarkupContent(43, "Välj publicist...");
            builder.CloseElement();
            builder.AddMarkupContent(44, "\r\n            ");
            // Same pattern as the supplier list, keyed by networkId.
            foreach (var item in Model.Networks)
            {
                builder.OpenElement(48, "option");
                builder.AddAttribute(49, "value", item.Key);
                builder.AddContent(50, item.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(51, "\r\n        ");

            builder.OpenElement(52, "select");
            builder.AddAttribute(53, "id", "podcast-filter");
            builder.AddAttribute(54, "name", "podcast");
            builder.AddAttribute(55, "value", NavigationManager.GetQueryParamValue("podcastId"));
            builder.AddAttribute(56, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("podcastId", e.Value.ToString()))));
            builder.OpenElement(57, "option");
            builder.AddAttribute(58, "disabled", "disabled");
            builder.AddAttribute(59, "selected", "selected");
            builder.AddAttribute(60, "value");
            builder.AddMarkupContent(61, "Välj podcast...");
            builder.CloseElement();
            builder.AddMarkupContent(62, "\r\n            ");
            // Podcast options are keyed by podcastId; choosing one locks both the supplier and
            // network dropdowns above.
            foreach (var item in Model.Podcasts)
            {
                builder.OpenElement(66, "option");
                builder.AddAttribute(67, "value", item.Key);
                builder.AddContent(68, item.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(69, "\r\n        ");

            builder.OpenElement(70, "select");
            builder.AddAttribute(71, "id", "year-filter");
            builder.AddAttribute(72, "name", "year");
            builder.AddAttribute(73, "value", NavigationManager.GetQueryParamValue("year"));
            builder.AddAttribute(74, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("year", e.Value.ToString()))));
            builder.OpenElement(75, "option");
            builder.AddAttribute(76, "disabled", "disabled");
            builder.AddAttribute(77, "selected", "selected");
            builder.AddAttribute(78, "value");
            builder.AddMarkupContent(79, "Välj år...");
            builder.CloseElement();
            builder.AddMarkupContent(80, "\r\n            ");
            // Each year serves as both the option value and its label.
            foreach (var item in Model.Years)
            {
                builder.OpenElement(84, "option");
                builder.AddAttribute(85, "value", item);
                builder.AddContent(86, item);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(87, "\r\n        ");

            builder.OpenElement(88, "select");
            builder.AddAttribute(89, "id", "tools");
            builder.AddAttribute(90, "name", "week");
            builder.AddAttribute(91, "value", NavigationManager.GetQueryParamValue("week"));
            builder.AddAttribute(92, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("week", e.Value.ToString()))));
            builder.OpenElement(93, "option");
            builder.AddAttribute(94, "disabled", "disabled");
            builder.AddAttribute(95, "selected", "selected");
            builder.AddAttribute(96, "value");
            builder.AddMarkupContent(97, "Välj vecka...");
            builder.CloseElement();
            builder.AddMarkupContent(98, "\r\n            ");
            // Week options use Key as the query value and Value as the label.
            foreach (var item in Model.Weeks)
            {
                builder.OpenElement(102, "option");
                builder.AddAttribute(103, "value", item.Key);
                builder.AddContent(104, item.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(105, "\r\n        ");

            // Besides the disabled placeholder, a selectable "Alla" option sends an empty value,
            // and "true" or "false" selects commercial or public-service podcasts.
            builder.OpenElement(106, "select");
            builder.AddAttribute(107, "id", "commercial-filter");
            builder.AddAttribute(108, "name", "commercial");
            builder.AddAttribute(109, "value", NavigationManager.GetQueryParamValue("isCommercial"));
            builder.AddAttribute(110, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => HandleFilterNav(new KeyValuePair<string, string>("isCommercial", e.Value.ToString()))));
            builder.OpenElement(111, "option");
            builder.AddAttribute(112, "disabled", "disabled");
            builder.AddAttribute(113, "selected", "selected");
            builder.AddAttribute(114, "value");
            builder.AddContent(115, "Alla");
            builder.CloseElement();
            builder.AddMarkupContent(116, "\r\n            ");
            builder.OpenElement(117, "option");
            builder.AddAttribute(118, "value");
            builder.AddContent(119, "Alla");
            builder.CloseElement();
            builder.AddMarkupContent(120, "\r\n            ");
            builder.OpenElement(121, "option");
            builder.AddAttribute(122, "value", "true");
            builder.AddContent(123, "Kommersiella");
            builder.CloseElement();
            builder.AddMarkupContent(124, "\r\n            ");
            builder.OpenElement(125, "option");
            builder.AddAttribute(126, "value", "false");
            builder.AddContent(127, "Public Service");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(128, "\r\n        ");

            // Reset is disabled when the URL has no query string or a search is in flight.
            builder.OpenElement(129, "button");
            builder.AddAttribute(130, "disabled", IsResetDisabled);
            builder.AddAttribute(131, "class", "text-btn");
            builder.AddAttribute(132, "aria-pressed", "false");
            builder.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
            builder.AddMarkupContent(134, "Återställ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(135, "\r\n    ");

            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "pod-buttons");
            builder.OpenElement(138, "span");
            builder.AddAttribute(139, "class", "pod-all");
            // The two mode buttons report which route is active through aria-pressed, using the
            // string properties at the end of the class.
            builder.OpenElement(140, "button");
            builder.AddAttribute(141, "class", "text-btn");
            builder.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AllPods));
            builder.AddAttribute(143, "disabled", isLoading);
            builder.AddAttribute(144, "aria-pressed", IsAllPodsActive);
            builder.AddContent(145, "Alla poddar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(146, "\r\n        ");
            builder.OpenElement(147, "span");
            builder.AddAttribute(148, "class", "pod-all");
            builder.OpenElement(149, "button");
            builder.AddAttribute(150, "class", "text-btn");
            builder.AddAttribute(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TopPods));
            builder.AddAttribute(152, "disabled", isLoading);
            builder.AddAttribute(153, "aria-pressed", IsTopActive);
            builder.AddContent(154, "Topp 20");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Debounces typing: each call clears the timer scheduled by the previous call and
        /// schedules a new one. For example, typing "a", "ab", "abc" within the delay queries only
        /// "abc", because the first two timers are cleared. Each lambda captures its own
        /// searchTerm.
        /// </summary>
        private void GetSearched(string searchTerm)
        {
            if (searchToken != null)
            {
                TimeoutHelper.ClearTimeout(searchToken);
            }

            searchToken = TimeoutHelper.SetTimeout(async () =>
            {
                isLoading = true;
                var searched = await PodService.GetSearched(searchTerm);
                // An empty or null result becomes a single entry keyed by the current page URI and
                // labelled "Inga träffar". Choosing that entry leads through SelectSearched back
                // to the current path.
                searchedPodcasts = searched.IsNullOrEmpty()
                    ? new() {{ new(NavigationManager.Uri), "Inga träffar" }}
                    : searched;
                isLoading = false;
                // The timer callback is not a component event handler, so nothing re-renders the
                // component automatically; this call pushes the new results and loading flag to
                // the UI.
                StateHasChanged();
            }, searchTimeout);
        }

        /// <summary>
        /// Starts from the current URL and replaces only its path with the path of the chosen
        /// result's URI; the dictionary key is used as a navigation target.
        /// </summary>
        private void SelectSearched(Uri selectedKey)
        {
            var createUrl = UrlBuilder.Begin(NavigationManager.Uri)
                .SetPath(selectedKey.AbsolutePath)
                .ToUrl();

            NavigationManager.NavigateTo(createUrl);
        }

        /// <summary>
        /// Called by every dropdown with the changed query key and its new value. Week and year are
        /// read from the current URL before the URL is rebuilt.
        /// </summary>
        private void HandleFilterNav(KeyValuePair<string, string> param)
        {
            var week = NavigationManager.GetQueryParamValue("week");
            var year = NavigationManager.GetQueryParamValue("year");

            // The changed parameter is written after week and year, so choosing a week or year
            // from its own dropdown takes effect. Page is set to 1 only when the URL has no page
            // yet. Changing the supplier removes networkId and podcastId, and changing the network
            // removes podcastId. For example, supplierId=3&networkId=7 followed by choosing
            // supplier 5 leaves supplierId=5 with no network or podcast.
            var createUrl = UrlBuilder.Begin(NavigationManager.Uri)
                .SetPath("/poddindex/search")
                .UpsertQuery("sort", "Reach")
                .UpsertQuery("direction", SortDirections.Asc.ToString())
                .UpsertQuery("searchTerm", null)
                .UpsertQuery("week", week)
                .UpsertQuery("year", year)
                .UpsertQuery(param.Key, param.Value)
                .UpsertQuery("size", "20")
                .UpsertQuery("indexes", "10")
                .UpsertQueryIf(!NavigationManager.IsQueryParamActive("page"), "page", "1")
                .RemoveKeyIf(param.Key == "supplierId", "networkId", "podcastId")
                .RemoveKeyIf(param.Key == "networkId", "podcastId")
                .UpsertQuery("size", "all")
                .ToUrl();

            NavigationManager.NavigateTo(createUrl);
        }

        /// <summary>
        /// Asks PodService for the current period first, so the list opens on the current week and
        /// year rather than on the period in the URL.
        /// </summary>
        private async Task AllPods()
        {
            var currentPodPeriod = await PodService.GetCurrentPodPeriod();
            
            // Switches to the search route with Reach sorting and page 1.
            var createUrl = UrlBuilder.Begin(NavigationManager.Uri)
                .SetPath("/poddindex/search")
                .UpsertQuery("sort", "Reach")
                .UpsertQuery("direction", SortDirections.Asc.ToString())
                .UpsertQuery("week", currentPodPeriod.Week)
                .UpsertQuery("year", currentPodPeriod.Year)
                .UpsertQuery("page", "1")
                .UpsertQuery("size", "20")
                .UpsertQuery("indexes", "10")
                .UpsertQuery("size", "all")
                .ToUrl();

            NavigationManager.NavigateTo(createUrl);
        }

        /// <summary>
        /// Goes to the index root with only the current period's week and year set. Because the
        /// path no longer ends in "search", IsTopActive becomes "true".
        /// </summary>
        private async Task TopPods()
        {
            var currentPodPeriod = await PodService.GetCurrentPodPeriod();
            
            var createUrl = UrlBuilder.Begin(NavigationManager.Uri)
                .SetPath("/poddindex")
                .UpsertQuery("week", currentPodPeriod.Week)
                .UpsertQuery("year", currentPodPeriod.Year)
                .ToUrl();

            NavigationManager.NavigateTo(createUrl);
        }

        /// <summary>
        /// Starts from BaseUri, which carries no query string, and re-applies the current path.
        /// Supplier, network, podcast, commercial and search filters therefore drop out, and only
        /// the default sort, current period, page 1, size 20 and indexes 10 are set.
        /// </summary>
        private async Task Reset()
        {
            var currentPodPeriod = await PodService.GetCurrentPodPeriod();
            
            var createUrl = UrlBuilder.Begin(NavigationManager.BaseUri)
                .SetPath(NavigationManager.Path())
                .UpsertQuery("sort", "Reach")
                .UpsertQuery("direction", SortDirections.Asc.ToString())
                .UpsertQuery("week", currentPodPeriod.Week)
                .UpsertQuery("year", currentPodPeriod.Year)
                .UpsertQuery("page", "1")
                .UpsertQuery("size", "20")
                .UpsertQuery("indexes", "10")
                .ToUrl();

            NavigationManager.NavigateTo(createUrl);
        }

        /// <summary>
        /// True when any of the three hierarchy filters is in the query; it feeds the search box's
        /// IsDisabled.
        /// </summary>
        public bool IsDisabledSearch =>
            NavigationManager.IsQueryParamActive("supplierId") ||
            NavigationManager.IsQueryParamActive("networkId") ||
            NavigationManager.IsQueryParamActive("podcastId");

        /// <summary>
        /// NavigationManager.Query() is empty on a bare path, and then there is nothing to reset.
        /// </summary>
        public bool IsResetDisabled =>
            string.IsNullOrEmpty(NavigationManager.Query()) ||
            isLoading;

        /// <summary>
        /// Returns a string because it is written directly into aria-pressed. A path such as
        /// "/poddindex/search" gives "true" and "/poddindex" gives "false".
        /// </summary>
        public string IsAllPodsActive
        {
            get
            {
                if (!NavigationManager.Path().EndsWith("search"))
                {
                    return "false";
                }
                
                return "true";
            }
        }
        
        /// <summary>
        /// Exact inverse of IsAllPodsActive, so at any time exactly one of the two mode buttons
        /// reports pressed.
        /// </summary>
        public string IsTopActive
        {
            get
            {
                if (NavigationManager.Path().EndsWith("search"))
                {
                    return "false";
                }
                
                return "true";
            }
        }
    }
}
