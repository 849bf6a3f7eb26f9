/*
 * Renders the authorized search results page at "/s" as a hand-built Blazor render tree, and keeps
 * every view option in the URL query string rather than in component fields. LoadData runs once
 * from OnInitializedAsync and again on each navigation that stays on "/s". It reads the query into
 * a ReachTableQuery, opens one of two loading modals, fetches a SearchVM from SearchService, and
 * derives the gold-standard flag and the info-panel HTML from that model. The click handlers for
 * sorting, day/week, detailed/summed and page size change no state directly: they rewrite the
 * query and navigate, and the LocationChanged subscription feeds that back into LoadData. The
 * render methods then read both the model and the current query to draw the filter summary, the
 * demographic card and the result tables.
 */
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belneno.Web.Pages
{
    [Authorize]
    [Route("/s")]
    public class Search : PageComponent, IDisposable
    {
        /// <summary>
        /// Used only by FilterItems, to turn each comma-separated code from the query into a
        /// display label.
        /// </summary>
        [Inject]
        private IStringLocalizer<App> Localize { get; set; }

        [Inject]
        public IUrlBuilder UrlBuilder { get; set; }

        [Inject]
        public IAppService AppService { get; set; }

        [Inject]
        public ISearchService SearchService { get; set; }

        /// <summary>
        /// Holds the session value "IsSearchLoad", which LoadData reads to choose between the two
        /// loading modals and sets back to 0 after a successful fetch.
        /// </summary>
        [Inject]
        public IStorageHandler StorageHandler { get; set; }

        /// <summary>
        /// Starts true so the first render shows skeletons in place of the demographic card and the
        /// result body, before any model data exists; OnInitializedAsync clears it after the first
        /// LoadData.
        /// </summary>
        private bool isInitializing = true;
        /// <summary>
        /// Drives the Skeleton component's IsVisible; set at the start of LoadData and Export and
        /// cleared at their end.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Both modal references are filled in by AddComponentReferenceCapture in BuildRenderTree,
        /// so they stay null until the component has rendered at least once.
        /// </summary>
        private CalculateModal calcModal;
        private ShortCalculateModal shortCalcModal;
        /// <summary>
        /// Holds the handle from the most recent TimeoutHelper.SetTimeout call; each re-arm in
        /// ExtendShortLoadingModal overwrites it.
        /// </summary>
        private CancellationTokenSource minTwoSecondsLoadingModalToken;
        /// <summary>
        /// Polled by the short-modal timer: LoadData sets it false when a load starts and true only
        /// after the fetch succeeds.
        /// </summary>
        private bool isShortCalcDone = false;
        /// <summary>
        /// Starts as an empty SearchVM so the render code has an object to read before the first
        /// fetch; LoadData replaces it only when GetSearchBody returns.
        /// </summary>
        private SearchVM model = new SearchVM();
        /// <summary>
        /// Passed to both modals as their SearchError parameter; LoadData assigns it only in its
        /// catch block.
        /// </summary>
        private string searchError;
        /// <summary>
        /// Recomputed by every LoadData from the current model's rows, and read by
        /// GetInfoTextTemplate.
        /// </summary>
        private bool HasGoldstandardItem;
        /// <summary>
        /// HTML fragments built from the reach headers in LoadData; GetInfoTextTemplate wraps them
        /// in a MarkupString, so they render as markup, not as text.
        /// </summary>
        private string InfoTextAdditionalFromTableHeaders = "";

        protected override void OnInitialized()
        {
            // Paired with the unsubscribe in Dispose; this handler is what reloads the data when
            // the click handlers below rewrite the query.
            NavigationManager.LocationChanged += LocationChanged;
        }

        protected override async Task OnInitializedAsync()
        {
            isInitializing = true;
            // Awaiting here lets Blazor render the component once before LoadData runs, and that
            // render captures calcModal and shortCalcModal, which LoadData calls immediately.
            await Task.Delay(50);
            await LoadData();
            isInitializing = false;
        }

        /// <summary>
        /// Event handlers must return void, so the method is async void. NavigationManager raises
        /// LocationChanged outside Blazor's UI event pipeline, so no render follows on its own and
        /// the explicit StateHasChanged calls are needed.
        /// </summary>
        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // The subscription lives as long as the component does, so navigations to other paths
            // are filtered out here rather than reloading.
            if (!IsSearchPage)
            {
                return;
            }

            // The first render shows the new URL state, such as updated filter text and pressed
            // buttons, before the fetch. The second shows the model that LoadData produced.
            StateHasChanged();
            await LoadData();
            StateHasChanged();
        }

        private async Task LoadData()
        {
            isLoading = true;
            // Reset before the new fetch so the short-modal timer cannot close on the previous
            // load's success.
            isShortCalcDone = false;

            // The whole current query, including sort, direction, time, view and size, becomes the
            // search request, so every URL change fetches fresh results.
            var reachTableQuery = NavigationManager.QueryAsObject<ReachTableQuery>();

            // A session value of 0, which is also the value written after each successful load,
            // selects the short modal and its polling timer. Any other value opens the full
            // calculation modal instead.
            if ((await StorageHandler.GetSessionValue<int>("IsSearchLoad")).Equals(0))
            {
                await shortCalcModal.OpenAndTriggerRerender();
                // Keeps the short modal up until a timer tick sees isShortCalcDone; see
                // ExtendShortLoadingModal.
                ExtendShortLoadingModal();
            }
            else
            {
                await calcModal.OpenAndTriggerRerender();
            }

            try
            {
                model = await SearchService.GetSearchBody(reachTableQuery);
                // Set before the modal is closed and the session value is written, so the next
                // timer tick closes the short modal even while those awaits are still running.
                isShortCalcDone = true;
                await calcModal.Close();
                // Writing 0 here is what makes the next LoadData take the short-modal branch.
                await StorageHandler.UpsertSessionItem("IsSearchLoad", 0);
            }
            catch (Exception)
            {
                searchError = "Din beräkning verkar ta lång tid. Vänligen stäng denna ruta och klicka på Beräkna igen för snabbare resultat.";
            }

            // Set to true when any row in any table is marked as gold standard. The break leaves
            // only the current table's row loop, which is enough because the flag never goes back
            // to false inside the loop.
            HasGoldstandardItem = false;
            foreach (TargetTable x in model.TargetTables)
            {
                foreach (var e in x.TargetRows)
                {
                    if (e.IsGoldStandard)
                    {
                        HasGoldstandardItem = true;
                        break;
                    }
                }
            }

            // Cleared first because the loop appends; without it, each reload would stack another
            // copy of every header's text.
            InfoTextAdditionalFromTableHeaders = "";
            foreach (var r in model.TargetReachHeaders)
            {
                // A header titled exactly "Räckvidd" adds nothing. "Räckvidd (%)" adds one fixed
                // block that covers both titles, and every other header adds its own title and
                // tooltip. For headers ["Räckvidd", "Räckvidd (%)", "X"] the result is the fixed
                // block followed by "<h2>X</h2><p>" plus X's tooltip plus "</p>".
                if (r.Title != "Räckvidd")
                {
                    if (r.Title == "Räckvidd (%)")
                    {
                        InfoTextAdditionalFromTableHeaders += "<h2>Räckvidd/Räckvidd (%)</h2><p>Print visar antal individer av befolkningen 16–80 år, alternativt av vald målgrupp, som läst publikationen. Baseras på ORVESTO Konsument senaste tertial-siffror. Räckvidd (netto) för en genomsnittlig utgåva.</p><p>Digitalt visar antal individer av befolkningen 16–80 år, alternativt av vald målgrupp, som besökt webbplatsen. Baseras på ORVESTO Internet senaste månadsmätning. Räckvidd (netto) per dag alternativt per vecka beroende på vilket val som har gjorts.</p>";
                    }
                    else
                    {
                        InfoTextAdditionalFromTableHeaders += "<h2>" + r.Title + "</h2><p>" + r.Tooltip + "</p>";
                    }

                }
            }

            isLoading = false;
        }

        /// <summary>
        /// Polls every 2000 ms instead of waiting on the fetch. The short modal stays open for at
        /// least one full interval and closes on the first tick after isShortCalcDone turns true. A
        /// fetch that ends at 3.1 s, for example, closes the modal at the 4 s tick.
        /// </summary>
        private void ExtendShortLoadingModal()
        {
            minTwoSecondsLoadingModalToken = TimeoutHelper.SetTimeout(async () =>
            {
                // On success it closes the modal and asks for a render, because the callback runs
                // outside Blazor's event pipeline.
                if (isShortCalcDone)
                {
                    await shortCalcModal.Close();
                    StateHasChanged();
                }
                else
                {
                    // Not done yet, so it schedules another 2000 ms check, which replaces the
                    // stored token.
                    ExtendShortLoadingModal();
                }
            }, 2000);
        }

        /// <summary>
        /// The export request is built from the same URL query as the on-screen results, so it
        /// covers the same filters. Failures are shown through the layout's error messages and not
        /// thrown.
        /// </summary>
        private async Task Export()
        {
            isLoading = true;

            try
            {
                var createExportQuery = NavigationManager.QueryAsObject<CreateExportQuery>();
                var fileResult = await SearchService.CreateExport(createExportQuery);
                await DownloadFile(fileResult);
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }

            // Reached after both success and failure, so the loading state is always cleared.
            isLoading = false;
        }

        /// <summary>
        /// Writes one query parameter through navigation, and does nothing when the parameter
        /// already has that value, which avoids a redundant LoadData. With size=25 in the URL,
        /// choosing 25 again leaves the page as it is.
        /// </summary>
        private void RouteToQuerySelf(string key, string value)
        {
            var currentValue = NavigationManager.GetQueryParamValue(key);

            if (currentValue != value)
            {
                var uri = QueryBuilder.Begin(NavigationManager.Uri).UpsertQuery(key, value).ToUrl();

                // When the rewritten URL's path and query come out as exactly "/b", the user is
                // sent to the site root instead.
                if (new Uri(uri).PathAndQuery == "/b")
                {
                    NavigationManager.NavigateTo("/");
                    return;
                }

                NavigationManager.NavigateTo(uri);
            }
        }

        /// <summary>
        /// Toggles the sort for a column through the URL. The id is lowercased and stays null if it
        /// was null.
        /// </summary>
        private void SortTable(string headerSortingId)
        {
            string sortingId = headerSortingId?.ToLower();

            var readTable = NavigationManager.QueryAsObject<ReachTableQuery>();

            string sortingProp = readTable.Sort;

            // A new column always starts descending. The same column flips to ascending only when
            // the URL direction equals the lowercase form of Desc, and otherwise goes back to
            // descending. For example, with sort=medie&direction=desc, clicking medie gives Asc,
            // clicking it again gives Desc, and clicking platform gives Desc.
            string direction = sortingId != sortingProp
                ? SortDirections.Desc.ToString()
                : readTable.Direction == SortDirections.Desc.ToLoweredString()
                    ? SortDirections.Asc.ToString()
                    : SortDirections.Desc.ToString();

            // Both parameters go into a single URL, so one navigation triggers one reload.
            var uri = QueryBuilder
                .Begin(NavigationManager.Uri)
                .UpsertQuery(new KeyValuePair<string, string>("sort", sortingId), new KeyValuePair<string, string>("direction", direction))
                .ToUrl();

            NavigationManager.NavigateTo(uri);
        }

        /// <summary>
        /// Circulation results have no day/week choice, so RenderResultHeader hides that switch.
        /// </summary>
        private bool IsDayWeekSwitchDisabled => NavigationManager.GetQueryParamValueEquals("type", "circulation");

        /// <summary>
        /// Hides the demographic card for the circulation and sitetraffic result types.
        /// </summary>
        private bool IsDemographicInfoDisabled => NavigationManager.GetQueryParamValueEquals("type", "circulation") || NavigationManager.GetQueryParamValueEquals("type", "sitetraffic");

        private bool IsSortOrderDaily => NavigationManager.GetQueryParamValueEquals("time", "daily");

        private bool IsSortOrderWeekly => NavigationManager.GetQueryParamValueEquals("time", "weekly");

        private bool IsTablesAvailable => model.AnyTargetTables;

        private bool IsTableDetailed => NavigationManager.GetQueryParamValueEquals("view", "detailed");

        /// <summary>
        /// "all" is returned as the literal "all" when the size check matches; any other value is
        /// passed through so it can be the select's current value.
        /// </summary>
        private string TablePageSize => NavigationManager.GetQueryParamValueEquals("size", "all") ? "all" : NavigationManager.GetQueryParamValue("size");

        /// <summary>
        /// True only when the path is exactly "/s"; LocationChanged uses it to ignore navigations
        /// away from the page.
        /// </summary>
        private bool IsSearchPage => NavigationManager.Paths().Any() && NavigationManager.Path() == "/s";

        /// <summary>
        /// True when the Region value has a comma, as in "a,b", meaning at least two regions; it
        /// controls whether the detailed/summed buttons appear.
        /// </summary>
        private bool isMultipleRegionsSelected => NavigationManager.GetQueryParamValue("Region").Contains(',');

        private void SetSortOrderWeek()
        {
            // A click on the mode that is already active passes null instead of "weekly", so a
            // second click asks to unset the value rather than apply it again. SetSortOrderDay
            // works the same way for "daily".
            RouteToQuerySelf("time", NavigationManager.GetQueryParamValueEquals("time", "weekly") ? null : "weekly");
        }

        private void SetSortOrderDay()
        {
            RouteToQuerySelf("time", NavigationManager.GetQueryParamValueEquals("time", "daily") ? null : "daily");
        }

        private void SetTableDetailed()
        {
            RouteToQuerySelf("view", "detailed");
        }

        private void SetTableSummed()
        {
            // The summed view is shown by an empty "view" value; only "detailed" turns on
            // IsTableDetailed.
            RouteToQuerySelf("view", string.Empty);
        }

        private void SetTablePageSize(ChangeEventArgs e)
        {
            // The value is the chosen option's value attribute: "10", "25", "50", "100" or "all".
            RouteToQuerySelf("size", e.Value.ToString());
        }

        /// <summary>
        /// Builds the comma-separated filter summary shown under "Filtrerat på:". Each filter's
        /// codes are split on commas and localized, and a fixed "…: alla" label is given as the
        /// fallback for a missing filter. For example, Platform "a,b" with no Gender gives the two
        /// localized platform labels followed by "Kön: alla".
        /// </summary>
        private string FilterItems
        {
            get
            {
                var query = NavigationManager.QueryAsObject<PlatformTargetQuery>();

                List<string> filters = new();

                filters.AddRangeIfAnyOrDefault(query.Platform?.Split(',').Select(x => Localize[x].Value), new List<string>() { "Plattform: alla" });
                filters.AddRangeIfAnyOrDefault(query.Gender?.Split(',').Select(x => Localize[x].Value), new List<string>() { "Kön: alla" });
                filters.AddRangeIfAnyOrDefault(query.Age?.Split(',').Select(x => Localize[x].Value), new List<string>() { "Ålder: alla" });
                filters.AddRangeIfAnyOrDefault(query.Region?.Split(',').Select(x => Localize[x].Value), new List<string>() { "Region: alla" });

                // This is a substring check on the raw Platform text, so category labels appear
                // only when that text contains "p07" somewhere.
                if (query.Platform?.Contains("p07") ?? false)
                {
                    filters.AddRangeIfAnyOrDefault(query.Category?.Split(',').Select(x => Localize[x].Value), new List<string>() { "Kategori: alla" });
                }

                return string.Join(", ", filters);
            }
        }

        public void Dispose()
        {
            // Removes the LocationChanged handler; otherwise NavigationManager would keep calling
            // LoadData on a disposed component.
            NavigationManager.LocationChanged -= LocationChanged;
        }

        /// <summary>
        /// Puts the info panel together in a fixed order: the gold-standard section (only when some
        /// row is gold standard), then the header texts from LoadData, and the placeholder
        /// paragraph only when both are empty.
        /// </summary>
        private MarkupString GetInfoTextTemplate()
        {
            var infoText = "";

            if (HasGoldstandardItem)
            {
                infoText += "<h2>Goldstandard</h2><p>IAB Sverige står bakom certifieringen Gold Standard med syfte att minska annonsbedrägeri/Ad Fraud, förbättra den digitala reklamupplevelsen/UX och öka varumärkessäkerheten/Brand Safety. Genom att följa ett antal kriterier visar medieföretag att man tar ansvar för långsiktighet och hållbarhet i sin affär. I granskningen följer Kantar Media Audit uppsatt regelverk och certifierat medie erhåller av IAB sigillet för Gold Standard</p>";
            }

            if (InfoTextAdditionalFromTableHeaders != "")
            {
                infoText += InfoTextAdditionalFromTableHeaders;
            }

            if (infoText == "")
            {
                infoText = "<p>Snart finns här information och definitioner.</p>";
            }

            return new MarkupString(infoText);
        }

        /// <summary>
        /// The tree is written by hand, and the sequence numbers are fixed literals for each source
        /// position, which Blazor's diffing relies on. Gaps between them are harmless, but each
        /// call site must keep its own number so that renders can be matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "layout-results");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-section");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "section--active-filters");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "section--active-filters");
            builder.AddMarkupContent(8, "<span class=\"source\">Filtrerat på:</span> ");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "active-filters");
            builder.AddContent(11, FilterItems);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "layout-section");
            // While the first load is running the skeleton card takes the card's place, because
            // the demographic body reads model fields that only a fetch fills in.
            if (isInitializing)
            {
                RenderSkeletonCard(builder);
            }
            else
            {
                builder.OpenComponent<ToggledCard>(33);
                // The card is still created for circulation and sitetraffic types but receives
                // Hidden = true.
                builder.AddAttribute(34, "Hidden", IsDemographicInfoDisabled);
                builder.AddAttribute(35, "Size", Size.Large);
                builder.AddAttribute(36, "Background", Background.Light);
                builder.AddAttribute(37, "Class", "layout-demography mt-5 mr-3 mb-5 ml-3");
                builder.AddAttribute(38, "HeaderContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<ToggledCardHeader>(39);
                    headerBuilder.AddAttribute(40, "Title", "Demografiska uppgifter");
                    headerBuilder.CloseComponent();
                }));
                builder.AddAttribute(41, "BodyContent", (RenderFragment)RenderDemographicBody);
                builder.CloseComponent();
            }
            builder.CloseElement();

            // The results card holds a sticky header of view controls and a body with the tables;
            // both are delegated to the render methods below.
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "layout-section");
            builder.OpenComponent<Card>(150);
            builder.AddAttribute(151, "Size", Size.Large);
            builder.AddAttribute(152, "Background", Background.Light);
            builder.AddAttribute(153, "Class", "mt-5 mr-3 mb-5 ml-3");
            builder.AddAttribute(154, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(155);
                cardBuilder.AddAttribute(156, "Class", "sticky d-flex justify-content-between mb-3");
                cardBuilder.AddAttribute(157, "ChildContent", (RenderFragment)RenderResultHeader);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<CardBody>(230);
                cardBuilder.AddAttribute(231, "Class", "layout-table");
                cardBuilder.AddAttribute(232, "ChildContent", (RenderFragment)RenderResultBody);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // The modals come last and outside the layout. Their reference captures set the fields
            // that LoadData and the timer callback call, and both receive the current searchError.
            builder.OpenComponent<CalculateModal>(403);
            builder.AddAttribute(404, "SearchError", searchError);
            builder.AddComponentReferenceCapture(405, value => calcModal = (CalculateModal)value);
            builder.CloseComponent();

            builder.OpenComponent<ShortCalculateModal>(407);
            builder.AddAttribute(408, "SearchError", searchError);
            builder.AddComponentReferenceCapture(409, value => shortCalcModal = (ShortCalculateModal)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Shared by the demographic section and RenderResultBody. Its Skeleton is visible only
        /// while isLoading is true.
        /// </summary>
        private void RenderSkeletonCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(15);
            builder.AddAttribute(16, "Size", Size.Large);
            builder.AddAttribute(17, "Background", Background.None);
            builder.AddAttribute(18, "Style", "background-color: #F7F7F7");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<Skeleton>(20);
                cardBuilder.AddAttribute(21, "IsVisible", isLoading);
                cardBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(skeletonBuilder =>
                {
                    skeletonBuilder.OpenElement(23, "p");
                    skeletonBuilder.OpenComponent<SkeletonTitle>(24);
                    skeletonBuilder.CloseComponent();
                    skeletonBuilder.CloseElement();
                    skeletonBuilder.OpenComponent<SkeletonTitle>(26);
                    skeletonBuilder.CloseComponent();
                    skeletonBuilder.OpenComponent<SkeletonParagraph>(28);
                    skeletonBuilder.CloseComponent();
                    skeletonBuilder.OpenComponent<SkeletonTitle>(30);
                    skeletonBuilder.CloseComponent();
                    skeletonBuilder.OpenComponent<SkeletonImage>(32);
                    skeletonBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderDemographicBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "card--large-content");

            // The region table appears only when a Region filter is active in the URL and the
            // model has demographic rows. The population summary below it is always rendered.
            if (NavigationManager.IsQueryParamActive(BaseSideFilterSectionTypes.Region.ToString()) && model.DemographicTable.AnyRows)
            {
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "demography--regions");
                builder.OpenElement(46, "table");
                builder.AddAttribute(47, "role", "table");

                builder.OpenElement(48, "thead");
                builder.AddAttribute(49, "role", "rowgroup");
                builder.OpenElement(50, "tr");
                builder.AddAttribute(51, "role", "row");
                builder.AddMarkupContent(52, "<th role=\"columnheader\">Regioner</th>");

                builder.OpenElement(53, "th");
                builder.AddAttribute(54, "role", "columnheader");
                builder.AddMarkupContent(55, "Antal invånare 16-80");
                builder.OpenElement(56, "span");
                builder.AddAttribute(57, "class", "source");
                builder.AddContent(58, "(");
                // Each column header shows its data source in brackets, taken from the demographic
                // table.
                builder.AddContent(59, model.DemographicTable.Population1680Source);
                builder.AddContent(60, ")");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(62, "th");
                builder.AddAttribute(63, "role", "columnheader");
                builder.AddMarkupContent(64, "Antal hushåll");
                builder.OpenElement(65, "span");
                builder.AddAttribute(66, "class", "source");
                builder.AddContent(67, "(");
                builder.AddContent(68, model.DemographicTable.HouseholdSource);
                builder.AddContent(69, ")");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(71, "th");
                builder.AddAttribute(72, "role", "columnheader");
                builder.AddContent(73, "Medelinkomst");
                builder.OpenElement(74, "span");
                builder.AddAttribute(75, "class", "source");
                builder.AddContent(76, "(");
                builder.AddContent(77, model.DemographicTable.AverageIncomeSource);
                builder.AddContent(78, ")");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(80, "tbody");
                builder.AddAttribute(81, "role", "rowgroup");
                // Loop renders its ChildContent once for each DemographicTableRow, giving one
                // table row with the region and its three preformatted figures.
                builder.OpenComponent<Loop<DemographicTableRow>>(82);
                builder.AddAttribute(83, "Items", model.DemographicTable.DemographicTableRows);
                builder.AddAttribute(84, "ChildContent", (RenderFragment<DemographicTableRow>)(item => rowBuilder =>
                {
                    rowBuilder.OpenElement(85, "tr");
                    rowBuilder.AddAttribute(86, "role", "row");
                    rowBuilder.OpenElement(87, "td");
                    rowBuilder.AddAttribute(88, "role", "cell");
                    rowBuilder.AddContent(89, item.Region);
                    rowBuilder.CloseElement();
                    rowBuilder.OpenElement(91, "td");
                    rowBuilder.AddAttribute(92, "role", "cell");
                    rowBuilder.AddContent(93, item.FormattedPopulation1680);
                    rowBuilder.CloseElement();
                    rowBuilder.OpenElement(95, "td");
                    rowBuilder.AddAttribute(96, "role", "cell");
                    rowBuilder.AddContent(97, item.FormattedHouseholds);
                    rowBuilder.CloseElement();
                    rowBuilder.OpenElement(99, "td");
                    rowBuilder.AddAttribute(100, "role", "cell");
                    rowBuilder.AddContent(101, item.FormattedAverageIncome);
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            // The population totals use preformatted strings from the model, so no number
            // formatting happens here.
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "demography--population");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "population--header");
            builder.AddMarkupContent(106, "Summan av population i målgruppen är ");
            builder.OpenElement(107, "span");
            builder.AddAttribute(108, "class", "font-bold");
            builder.AddContent(109, model.FormattedDemographicPopulationSum);
            builder.CloseElement();
            builder.AddMarkupContent(110, " ");
            builder.OpenElement(111, "span");
            builder.AddAttribute(112, "class", "source");
            builder.AddContent(113, model.FormattedDemographicPopulationSource);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(115, "div");
            builder.AddAttribute(116, "class", "population--content d-flex");

            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "population--gender d-flex");
            builder.OpenElement(119, "div");
            builder.AddAttribute(120, "class", "population--item");
            builder.AddMarkupContent(121, "<div class=\"population--item-lable female\"><img src=\"img/female.svg\"> <span>Kvinnor</span></div>");
            builder.OpenElement(122, "span");
            builder.AddContent(123, model.FormattedWomenSum);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "population--item");
            builder.AddMarkupContent(127, "<div class=\"population--item-lable male\"><img src=\"img/male.svg\"> Män</div>");
            builder.OpenElement(128, "span");
            builder.AddContent(129, model.FormattedMenSum);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(131, "div");
            builder.AddAttribute(132, "class", "population--age d-flex");
            builder.OpenComponent<Loop<GenderAgePopulation>>(133);
            builder.AddAttribute(134, "Items", model.GenderAgePopulations);
            // Each age group gets an item whose label class and icon come from the item's gender
            // fields, followed by the age and the formatted population.
            builder.AddAttribute(135, "ChildContent", (RenderFragment<GenderAgePopulation>)(item => itemBuilder =>
            {
                itemBuilder.OpenElement(136, "div");
                itemBuilder.AddAttribute(137, "class", "population--item");
                itemBuilder.OpenElement(138, "div");
                itemBuilder.AddAttribute(139, "class", "population--item-lable " + item.GenderCssClass);
                itemBuilder.OpenElement(140, "img");
                itemBuilder.AddAttribute(141, "src", item.GenderImageSource);
                itemBuilder.CloseElement();
                itemBuilder.AddMarkupContent(142, " ");
                itemBuilder.AddContent(143, item.Age);
                itemBuilder.CloseElement();
                itemBuilder.OpenElement(145, "span");
                itemBuilder.AddContent(146, item.FormattedPopulation);
                itemBuilder.CloseElement();
                itemBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderResultHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(158, "div");
            builder.AddAttribute(159, "class", "section--header-left d-flex align-items-end");

            // The detailed/summed switch appears only when more than one region is selected.
            if (isMultipleRegionsSelected)
            {
                builder.OpenElement(160, "div");
                builder.AddAttribute(161, "class", "view-group-ungroup");
                builder.AddMarkupContent(162, "<span class=\"info-text\">Vy:</span> ");
                builder.OpenElement(163, "button");
                builder.AddAttribute(164, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetTableDetailed));
                // aria-pressed follows the URL, so exactly one of the two buttons reads "true" at
                // any time.
                builder.AddAttribute(165, "aria-pressed", IsTableDetailed.ToLowerString());
                builder.AddAttribute(166, "class", "view-group text-btn");
                builder.AddAttribute(167, "data-toggle-group", "view-group-ungroup");
                builder.AddContent(168, "Detaljerad");
                builder.CloseElement();
                builder.AddMarkupContent(169, " ");
                builder.OpenElement(170, "button");
                builder.AddAttribute(171, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetTableSummed));
                builder.AddAttribute(172, "aria-pressed", (!IsTableDetailed).ToLowerString());
                builder.AddAttribute(173, "class", "view-ungroup text-btn");
                builder.AddAttribute(174, "data-toggle-group", "view-group-ungroup");
                builder.AddContent(175, "Summerad");
                builder.CloseElement();
                builder.CloseElement();
            }

            // Hidden for circulation results, where IsDayWeekSwitchDisabled is true.
            if (!IsDayWeekSwitchDisabled)
            {
                builder.OpenElement(176, "div");
                builder.AddAttribute(177, "class", "view-week-day ml-3");
                builder.AddMarkupContent(178, "<span class=\"info-text\">Sortera på:</span> ");
                builder.OpenElement(179, "button");
                builder.AddAttribute(180, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetSortOrderWeek));
                // The Vecka button is disabled when the comma-separated platform parameter
                // contains the sidebar's Print value.
                builder.AddAttribute(181, "disabled", NavigationManager.GetQueryParamValueContains(BaseSideFilterSectionTypes.Platform.ToLoweredString(), ",", AppConfig.Sidebar.Print));
                builder.AddAttribute(182, "aria-pressed", IsSortOrderWeekly.ToLowerString());
                builder.AddAttribute(183, "class", "text-btn");
                builder.AddAttribute(184, "data-toggle-group", "filter-week-day");
                builder.AddContent(185, "Vecka");
                builder.CloseElement();
                builder.AddMarkupContent(186, " ");
                builder.OpenElement(187, "button");
                builder.AddAttribute(188, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetSortOrderDay));
                builder.AddAttribute(189, "aria-pressed", IsSortOrderDaily.ToLowerString());
                builder.AddAttribute(190, "class", "text-btn");
                builder.AddAttribute(191, "data-toggle-group", "filter-week-day");
                builder.AddContent(192, "Dag");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(193, "div");
            builder.AddAttribute(194, "class", "select-show");
            builder.OpenElement(195, "select");
            // The select shows the current size parameter, and a change goes through
            // SetTablePageSize into the URL.
            builder.AddAttribute(196, "value", TablePageSize);
            builder.AddAttribute(197, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTablePageSize));
            builder.OpenElement(198, "option");
            builder.AddAttribute(199, "value", "10");
            builder.AddContent(200, "10");
            builder.CloseElement();
            builder.OpenElement(202, "option");
            builder.AddAttribute(203, "value", "25");
            builder.AddContent(204, "25");
            builder.CloseElement();
            builder.OpenElement(206, "option");
            builder.AddAttribute(207, "value", "50");
            builder.AddContent(208, "50");
            builder.CloseElement();
            builder.OpenElement(210, "option");
            builder.AddAttribute(211, "value", "100");
            builder.AddContent(212, "100");
            builder.CloseElement();
            builder.OpenElement(214, "option");
            builder.AddAttribute(215, "value", "all");
            builder.AddContent(216, "Alla");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(218, "div");
            builder.AddAttribute(219, "class", "section--header-right d-flex align-items-center");
            builder.OpenComponent<Info>(220);
            builder.AddAttribute(221, "Class", "mr-3");
            // The info popup renders GetInfoTextTemplate each time it is rendered, so it reflects
            // the flag and header text from the latest load.
            builder.AddAttribute(222, "TextTemplate", (RenderFragment)(infoBuilder =>
            {
                infoBuilder.AddContent(223, GetInfoTextTemplate());
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderResultBody(RenderTreeBuilder builder)
        {
            // The body shows the same skeleton as the demographic section during the first load,
            // and returns early so no table reads an unfetched model.
            if (isInitializing)
            {
                RenderSkeletonCard(builder);
                return;
            }

            // A model without target tables gets a plain "no data" message instead of an empty
            // table.
            if (!IsTablesAvailable)
            {
                builder.AddMarkupContent(251, "<span>Ingen data tillgänglig</span>");
                return;
            }

            builder.OpenComponent<ToggledTable>(252);
            builder.AddAttribute(253, "HeaderContent", (RenderFragment)RenderTableHeader);
            builder.AddAttribute(347, "BodyContent", (RenderFragment)RenderTableBody);
            builder.CloseComponent();
        }

        /// <summary>
        /// Writes two header rows. The first has two empty cells and then one cell spanning
        /// TotalTargetReachHeaders columns that lists every data source. The second is a sticky row
        /// of column titles that sort when clicked.
        /// </summary>
        private void RenderTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(254, "tr");
            builder.AddAttribute(255, "role", "row");
            builder.AddMarkupContent(256, "<th role=\"columnheader\"></th><th role=\"columnheader\"></th>");
            builder.OpenElement(257, "th");
            builder.AddAttribute(258, "role", "columnheader");
            builder.AddAttribute(259, "colspan", model.TotalTargetReachHeaders);
            builder.AddAttribute(260, "scope", "colgroup");
            builder.AddAttribute(261, "class", "text-right");
            builder.OpenComponent<Loop<string>>(262);
            builder.AddAttribute(263, "Items", model.TargetSources);
            builder.AddAttribute(264, "ChildContent", (RenderFragment<string>)(source => sourceBuilder =>
            {
                sourceBuilder.OpenElement(265, "span");
                sourceBuilder.AddAttribute(266, "class", "source");
                sourceBuilder.AddContent(267, source);
                sourceBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(269, "tr");
            builder.AddAttribute(270, "role", "row");
            builder.AddAttribute(271, "class", "sticky-head");

            builder.OpenElement(272, "th");
            builder.AddAttribute(273, "role", "columnheader");
            builder.OpenElement(274, "a");
            // Each fixed sortable column passes its own id to SortTable, and RenderSortArrow
            // compares the URL's sort value with the same id.
            builder.AddAttribute(275, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortTable("index")));
            builder.AddAttribute(276, "class", "col-head d-flex align-items-center justify-content-start text-left");
            builder.AddMarkupContent(277, "<span>#</span>");
            RenderSortArrow(builder, "index");
            builder.CloseElement();
            builder.CloseElement();

            // The Standard column has no sort link and no arrow.
            builder.AddMarkupContent(286, "<th role=\"columnheader\"><span class=\"d-flex align-items-center\"><span>Standard</span></span></th>");

            builder.OpenElement(287, "th");
            builder.AddAttribute(288, "role", "columnheader");
            builder.OpenElement(289, "a");
            builder.AddAttribute(290, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortTable("medie")));
            builder.AddAttribute(291, "class", "col-head d-flex align-items-center justify-content-start text-left");
            builder.AddMarkupContent(292, "<span>Medie</span>");
            RenderSortArrow(builder, "medie");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(301, "th");
            builder.AddAttribute(302, "role", "columnheader");
            builder.OpenElement(303, "a");
            builder.AddAttribute(304, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortTable("platform")));
            builder.AddAttribute(305, "class", "col-head d-flex align-items-center justify-content-start text-left");
            builder.AddMarkupContent(306, "<span>Plattform</span>");
            RenderSortArrow(builder, "platform");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(315, "th");
            builder.AddAttribute(316, "role", "columnheader");
            builder.OpenElement(317, "a");
            builder.AddAttribute(318, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortTable("time")));
            builder.AddAttribute(319, "class", "col-head d-flex align-items-center justify-content-start text-left");
            builder.AddMarkupContent(320, "<span>Frekvens</span>");
            RenderSortArrow(builder, "time");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<Loop<TargetReachHeader>>(329);
            builder.AddAttribute(330, "Items", model.TargetReachHeaders);
            // One header cell per reach header, with its tooltip as the title attribute. SortTable
            // receives the title and lowercases it before writing it to the URL, while
            // RenderSortArrow compares the URL with the title as given.
            builder.AddAttribute(331, "ChildContent", (RenderFragment<TargetReachHeader>)(header => headerBuilder =>
            {
                headerBuilder.OpenElement(332, "th");
                headerBuilder.AddAttribute(333, "role", "columnheader");
                headerBuilder.AddAttribute(334, "title", header.Tooltip);
                headerBuilder.OpenElement(335, "a");
                headerBuilder.AddAttribute(336, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortTable(header.Title)));
                headerBuilder.AddAttribute(337, "class", "col-head d-flex align-items-center justify-content-end text-right");
                headerBuilder.OpenElement(338, "span");
                headerBuilder.AddContent(339, header.Title);
                headerBuilder.CloseElement();
                RenderSortArrow(headerBuilder, header.Title);
                headerBuilder.CloseElement();
                headerBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Draws the arrow only on the column named by the URL's sort value. The polygon points up
        /// when the direction equals the lowercase form of Asc, and down for any other direction,
        /// including none.
        /// </summary>
        private void RenderSortArrow(RenderTreeBuilder builder, string sortingId)
        {
            if (!NavigationManager.GetQueryParamValueEquals("sort", sortingId))
            {
                return;
            }

            builder.OpenElement(278, "svg");
            builder.AddAttribute(279, "width", "14px");
            builder.AddAttribute(280, "height", "5px");
            builder.AddAttribute(281, "viewBox", "0 0 8 5");
            builder.AddAttribute(282, "style", "visibility:visible");
            if (NavigationManager.GetQueryParamValueEquals("direction", SortDirections.Asc.ToLoweredString()))
            {
                builder.AddMarkupContent(283, "<polygon fill=\"#162D35\" points=\"5 0 10 5 0 5\"></polygon>");
            }
            else
            {
                builder.AddMarkupContent(284, "<polygon id=\"Path\" fill=\"#162D35\" points=\"0 0 10 0 5 5\"></polygon>");
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one collapsible area per target table. Each area has a title row, with a note
        /// taken from IpStatus when the table has no rows, and then one row per TargetRow.
        /// </summary>
        private void RenderTableBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Loop<TargetTable>>(348);
            builder.AddAttribute(349, "Items", model.TargetTables);
            builder.AddAttribute(350, "ChildContent", (RenderFragment<TargetTable>)(table => areaBuilder =>
            {
                areaBuilder.OpenComponent<ToggledTableArea>(351);
                areaBuilder.AddAttribute(352, "TogglingContent", (RenderFragment)(toggleBuilder =>
                {
                    toggleBuilder.OpenElement(353, "tr");
                    toggleBuilder.AddAttribute(354, "role", "row");
                    toggleBuilder.AddAttribute(355, "class", "row-header");
                    toggleBuilder.OpenElement(356, "td");
                    toggleBuilder.AddAttribute(357, "role", "cell");
                    // The title cell spans TotalTargetReachHeaders columns, the same count used by
                    // the source cell in the header.
                    toggleBuilder.AddAttribute(358, "colspan", model.TotalTargetReachHeaders);
                    toggleBuilder.OpenComponent<ToggledTableControl>(359);
                    toggleBuilder.AddAttribute(360, "Title", table.Title);
                    toggleBuilder.AddAttribute(361, "Foundation", table.Foundation);
                    // Whether the areas can be collapsed is decided once for the whole model, not
                    // per table.
                    toggleBuilder.AddAttribute(362, "IsToggable", model.IsTargetTablesToggable);
                    toggleBuilder.CloseComponent();
                    toggleBuilder.CloseElement();
                    toggleBuilder.CloseElement();

                    // The status note appears only for a table that has no rows and a non-empty
                    // IpStatus.
                    if (!table.AnyRows && !string.IsNullOrEmpty(table.IpStatus))
                    {
                        toggleBuilder.OpenElement(363, "p");
                        toggleBuilder.AddAttribute(364, "class", "ml-3");
                        toggleBuilder.AddContent(365, table.IpStatus);
                        toggleBuilder.CloseElement();
                    }
                }));
                areaBuilder.AddAttribute(366, "RowContent", (RenderFragment)(rowsBuilder =>
                {
                    rowsBuilder.OpenComponent<Loop<TargetRow>>(367);
                    rowsBuilder.AddAttribute(368, "Items", table.TargetRows);
                    rowsBuilder.AddAttribute(369, "ChildContent", (RenderFragment<TargetRow>)(row => rowBuilder =>
                    {
                        rowBuilder.OpenElement(370, "tr");
                        rowBuilder.AddAttribute(371, "role", "row");

                        rowBuilder.OpenElement(372, "td");
                        rowBuilder.AddAttribute(373, "role", "cell");
                        rowBuilder.AddContent(374, row.Index);
                        rowBuilder.CloseElement();

                        rowBuilder.OpenElement(376, "td");
                        rowBuilder.AddAttribute(377, "role", "cell");
                        rowBuilder.AddAttribute(378, "class", "icons-standard");
                        // The gold-standard icon is added only for flagged rows; other rows keep
                        // an empty cell so the columns stay aligned.
                        if (row.IsGoldStandard)
                        {
                            rowBuilder.AddMarkupContent(379, "<span><a href=\"https://iabsverige.se/goldstandard/\" target=\"_blank\" class=\"tooltip\"><img src=\"img/goldstandard-gold.png\" alt=\"Goldstandard\"> <span class=\"tooltiptext\">Goldstandard</span></a></span>");
                        }
                        rowBuilder.CloseElement();

                        rowBuilder.OpenElement(381, "td");
                        rowBuilder.AddAttribute(382, "role", "cell");
                        rowBuilder.OpenElement(383, "a");
                        rowBuilder.AddAttribute(384, "href", row.MediaHref);
                        rowBuilder.AddContent(385, row.MediaName);
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();

                        rowBuilder.OpenElement(387, "td");
                        rowBuilder.AddAttribute(388, "role", "cell");
                        // The platform cell shows the enum's description text, not its name.
                        rowBuilder.AddContent(389, row.PlatformType.GetDescription());
                        rowBuilder.CloseElement();

                        rowBuilder.OpenElement(391, "td");
                        rowBuilder.AddAttribute(392, "role", "cell");
                        rowBuilder.AddContent(393, row.Time);
                        rowBuilder.CloseElement();

                        // After the five fixed cells, one right-aligned cell is added per column
                        // value, matching the reach header cells rendered by RenderTableHeader.
                        rowBuilder.OpenComponent<Loop<string>>(395);
                        rowBuilder.AddAttribute(396, "Items", row.ColumnValues);
                        rowBuilder.AddAttribute(397, "ChildContent", (RenderFragment<string>)(columnValue => cellBuilder =>
                        {
                            cellBuilder.OpenElement(398, "td");
                            cellBuilder.AddAttribute(399, "role", "cell");
                            cellBuilder.AddAttribute(400, "class", "text-right");
                            cellBuilder.AddContent(401, columnValue);
                            cellBuilder.CloseElement();
                        }));
                        rowBuilder.CloseComponent();

                        rowBuilder.CloseElement();
                    }));
                    rowsBuilder.CloseComponent();
                }));
                areaBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
