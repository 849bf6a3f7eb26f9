/*
 * Renders an authorized Blazor page where the user toggles infographic sections for the medias of
 * the current overview: interests, spending, reach, circulation and household coverage. On
 * initialization it builds one body request and fetches the overview menu unless the layout
 * already holds a daily entry. It then loads the media list and drops the circulation and
 * household options the menu doesn't offer. Each checkbox change flips a flag in
 * model.FilterOptions and fetches that section's data once, caching it on the view model.
 * BuildRenderTree draws the checkboxes, a loading card while init or a fetch runs, and then each
 * selected section in a fixed order.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages
{
    /// <summary>
    /// Both routes lead here. The second names all four segments, while the first fixes the third
    /// segment to infographics and the fifth to basics, which matters because LoadDailyMenu reads
    /// segments by position.
    /// </summary>
    [Authorize]
    [Layout(typeof(OverviewLayout))]
    [Route("/{BasePlatform}/{BaseName}/infographics/{MediaName}/basics")]
    [Route("/{BasePlatform}/{BaseName}/{MediaPlatform}/{MediaName}/infographics")]
    public class Infographics : PageComponent
    {
        /// <summary>
        /// Set only around a filter fetch; while true, the body shows the loading card instead of
        /// the sections.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Stays true until OnInitializedAsync finishes, so renders made during the initial awaits
        /// show only the loading card, without checkboxes.
        /// </summary>
        private bool isInit = true;

        /// <summary>
        /// Holds the filter flags and every cached section result; a null section means it has not
        /// been fetched yet or its fetch failed, and Load uses that to decide whether to call the
        /// service.
        /// </summary>
        private InfographicsVM model = new();
        /// <summary>
        /// Replaced in OnInitializedAsync and then passed unchanged to every service call, so all
        /// sections query the same context.
        /// </summary>
        private OverviewBodyRequest bodyRequest = new();
        /// <summary>
        /// Filled by LoadDailyMenu only when the layout lacks a daily item; LoadData reads its
        /// sub-items.
        /// </summary>
        private OverviewMenuDetailedResult menu = new();
        /// <summary>
        /// Null until GetMedias succeeds; IsMediasAvailable derives from it to gate section content
        /// and enable the checkboxes.
        /// </summary>
        private IEnumerable<MediaResult>? medias;

        [Inject] public ICommonService CommonService { get; set; } = default!;
        [Inject] public IInfographicsService InfographicsService { get; set; } = default!;
        [Inject] public IStringLocalizer<App> Localize { get; set; } = default!;
        [Inject] public ILayoutService LayoutService { get; set; } = default!;
        [Parameter] public string? BasePlatform { get; set; }
        [Parameter] public string? BaseName { get; set; }
        [Parameter] public string? MediaPlatform { get; set; }
        [Parameter] public string? MediaName { get; set; }

        /// <summary>
        /// Order matters: the body request must exist before LoadData uses it, and LoadDailyMenu
        /// must fill menu before LoadData reads its sub-items. Each step reports its own errors, so
        /// isInit is cleared even when loading fails.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            bodyRequest = CreatePageBodyRequest();
            await LoadDailyMenu();
            await LoadData();

            isInit = false;
        }

        private async Task LoadData()
        {
            try
            {
                medias = await CommonService.GetMedias(bodyRequest);

                // The null-conditional Any yields null when SubMenuItems is null, and
                // GetValueOrDefault turns that into false, so a missing sub-menu hides both
                // options. Names are compared ignoring case, so Circulation also matches.
                model.HasDailyHousehold = (menu.SubMenuItems?.Any(x => x.Name.Equals("household-coverage", StringComparison.CurrentCultureIgnoreCase))).GetValueOrDefault();
                model.HasDailyCirculation = (menu.SubMenuItems?.Any(x => x.Name.Equals("circulation", StringComparison.CurrentCultureIgnoreCase))).GetValueOrDefault();

                // Removing the key drops its checkbox from RenderFilterOptions, and
                // GetIsFilterSelected then returns false for it, so that section can never render.
                if (!model.HasDailyHousehold)
                {
                    model.FilterOptions.Remove("i06");
                }

                if (!model.HasDailyCirculation)
                {
                    model.FilterOptions.Remove("i05");
                }
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles a checkbox change. Blazor re-renders when the handler first awaits and again
        /// when it completes, so the loading card shows during the fetch. isLoading is cleared even
        /// when Load throws, because the exception is caught first.
        /// </summary>
        private async Task SelectIGraphFilter(string key)
        {
            isLoading = true;

            try
            {
                await Load(key);
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }

            isLoading = false;
        }

        /// <summary>
        /// When the layout's own menu already has an item named daily, this returns at once and
        /// menu keeps its initial contents. Otherwise it asks LayoutService for the overview layout
        /// built from the query string and path, then copies the items and sub-items, substituting
        /// empty arrays when the response has no menu.
        /// </summary>
        private async Task LoadDailyMenu()
        {
            if (Layout.Model.Menu?.MenuItems?.Any(x => x.Name.Equals("daily", StringComparison.CurrentCultureIgnoreCase)) == true)
            {
                return;
            }

            var req = new OverviewMenuRequest();

            try
            {
                // Path segments map by position. For /a/b/infographics/c/basics (the first route),
                // MediaPlatform gets infographics, MediaFriendly gets c and Area gets basics; for
                // /a/b/p/c/infographics, Area is infographics. Missing segments become null
                // through ElementAtOrDefault, and the ?. skips decoding them.
                var paths = NavigationManager.Paths();
                req = NavigationManager.QueryAsObject<OverviewMenuQuery>().ToApiModel();
                req.BasePlatform = paths.ElementAtOrDefault(0);
                req.FriendlyBaseName = paths.ElementAtOrDefault(1)?.UrlDecode();
                req.MediaPlatform = paths.ElementAtOrDefault(2);
                req.MediaFriendly = paths.ElementAtOrDefault(3)?.UrlDecode();
                req.Area = paths.ElementAtOrDefault(4);

                var response = await LayoutService.GetOverviewLayout(req);

                // LoadData reads the sub-items for the household and circulation views.
                menu.MenuItems = response.Menu?.MenuItems ?? Array.Empty<MenuItem>();
                menu.SubMenuItems = response.Menu?.SubMenuItems ?? Array.Empty<MenuItem>();
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the same request as LoadDailyMenu and reports whether the returned menu has an
        /// item named exactly daily. Unlike LoadDailyMenu, the comparison is case-sensitive.
        /// Request building sits outside the try, so only the service call's errors are shown
        /// through the layout, yielding false.
        /// </summary>
        private async Task<bool> HasMediaDaily()
        {
            var paths = NavigationManager.Paths();
            var req = NavigationManager.QueryAsObject<OverviewMenuQuery>().ToApiModel();
            req.BasePlatform = paths.ElementAtOrDefault(0);
            req.FriendlyBaseName = paths.ElementAtOrDefault(1)?.UrlDecode();
            req.MediaPlatform = paths.ElementAtOrDefault(2);
            req.MediaFriendly = paths.ElementAtOrDefault(3)?.UrlDecode();
            req.Area = paths.ElementAtOrDefault(4);

            try
            {
                var basics = await LayoutService.GetOverviewLayout(req);

                return (basics?.Menu?.MenuItems?.Any(x => x.Name == "daily")).GetValueOrDefault();
            }
            catch(Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// Flips the key's flag before fetching, so unchecking also passes through here. The ??=
        /// assignments call the service only when the cached value is null, so a section loads at
        /// most once per page instance and re-checking reuses it. Keys with no branch here only
        /// toggle.
        /// </summary>
        private async Task Load(string key)
        {
            SetIsFilterSelected(key);

            if (key.Equals("i01"))
            {
                model.InterestTables ??= await InfographicsService.GetInterestResults(bodyRequest, medias);
            }
            else if (key.Equals("i02"))
            {
                model.SpendingTables ??= await InfographicsService.GetSpendingResults(bodyRequest, medias);
            }
            else if (key.Equals("i04"))
            {
                model.InfographicsReachResult ??= await InfographicsService.GetReachResults(bodyRequest, medias);
            }
            else if (key.Equals("i05"))
            {
                model.CirculationVMs ??= await InfographicsService.GetCirculationResults(bodyRequest, medias);
            }
            else if (key.Equals("i06"))
            {
                model.HouseholdVMs ??= await InfographicsService.GetCoverageResults(bodyRequest, medias);
            }
        }

        private bool GetIsFilterSelected(string key)
        {
            // Returns false for keys removed in LoadData instead of throwing.
            return model.FilterOptions.ContainsKey(key)
                && model.FilterOptions[key];
        }

        private void SetIsFilterSelected(string key)
        {
            // The indexer throws when the key is absent; the only caller passes keys taken from
            // FilterOptions itself.
            model.FilterOptions[key] = !model.FilterOptions[key];
        }

        /// <summary>
        /// False both before GetMedias returns and when it returns no items; checkboxes are then
        /// disabled and no section renders.
        /// </summary>
        public bool IsMediasAvailable => medias is not null && medias.Any();

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        /// The filter block uses 0 to 16, this method 17 to 37, and the circulation and household
        /// helpers 38 onward.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // After init the checkboxes are drawn even while a fetch runs, so the loading card
            // appears below them.
            if (!isInit)
            {
                RenderFilterOptions(builder);
            }

            // Returning here hides every section during a fetch. The Loading component receives
            // isLoading, which is false while only isInit holds.
            if (isLoading || isInit)
            {
                builder.OpenComponent<Card>(17);
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<Loading>(19);
                    cardBuilder.AddAttribute(20, "IsLoading", isLoading);
                    cardBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            if (IsMediasAvailable)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "overview-content");

                // Sections render in a fixed order, i04, i01, i02, i05, i06, whatever order they
                // were checked in. The i04 block reads InfographicsReachResult's members directly,
                // so it expects Load to have stored a result.
                if (GetIsFilterSelected("i04"))
                {
                    builder.OpenComponent<PrintReachPartial>(23);
                    builder.AddAttribute(24, "Chart", model.InfographicsReachResult.ReachChart);
                    builder.AddAttribute(25, "Table", model.InfographicsReachResult.ReachTable);
                    builder.CloseComponent();
                }

                if (GetIsFilterSelected("i01"))
                {
                    builder.OpenComponent<Loop<InterestTable>>(26);
                    builder.AddAttribute(27, "Items", model.InterestTables);
                    builder.AddAttribute(28, "ChildContent", (RenderFragment<InterestTable>)(table => tableBuilder =>
                    {
                        tableBuilder.OpenComponent<BasicsTopInterestsPartial>(29);
                        tableBuilder.AddAttribute(30, "Table", table);
                        // Each table's media name is appended to the title, giving one titled
                        // table per media.
                        tableBuilder.AddAttribute(31, "Title", "Topp 10 Intressen - " + table.MediaName);
                        tableBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                if (GetIsFilterSelected("i02"))
                {
                    builder.OpenComponent<Loop<SpendingTable>>(32);
                    builder.AddAttribute(33, "Items", model.SpendingTables);
                    builder.AddAttribute(34, "ChildContent", (RenderFragment<SpendingTable>)(table => tableBuilder =>
                    {
                        tableBuilder.OpenComponent<BasicsTopSpendingPartial>(35);
                        tableBuilder.AddAttribute(36, "Table", table);
                        tableBuilder.AddAttribute(37, "Title", "Topp 10 Penningutlägg - " + table.MediaName);
                        tableBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                if (GetIsFilterSelected("i05"))
                {
                    RenderCirculation(builder);
                }

                if (GetIsFilterSelected("i06"))
                {
                    RenderHouseholds(builder);
                }

                builder.CloseElement();
            }
        }

        /// <summary>
        /// Draws one checkbox per remaining FilterOptions entry, in the dictionary's enumeration
        /// order, labelled through the localizer with the key as the resource name.
        /// </summary>
        private void RenderFilterOptions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "overview-nav-btns d-flex flex-wrap");
            builder.OpenComponent<Loop<KeyValuePair<string, bool>>>(2);
            builder.AddAttribute(3, "Items", model.FilterOptions);
            builder.AddAttribute(4, "ChildContent", (RenderFragment<KeyValuePair<string, bool>>)(item => itemBuilder =>
            {
                itemBuilder.OpenElement(5, "div");
                itemBuilder.AddAttribute(6, "class", "sidebar-sub--check d-flex align-items-center");
                itemBuilder.OpenElement(7, "input");
                itemBuilder.AddAttribute(8, "type", "checkbox");
                itemBuilder.AddAttribute(9, "id", item);
                itemBuilder.AddAttribute(10, "disabled", !IsMediasAvailable);
                // Passing null for checked omits the attribute, and Blazor leaves out a false
                // disabled value, so each box reflects the stored flag on every render.
                itemBuilder.AddAttribute(11, "checked", GetIsFilterSelected(item.Key) ? "checked" : null);
                // The lambda captures item.Key, so each box toggles its own entry; the event args
                // are ignored and the new state comes from flipping the stored flag.
                itemBuilder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SelectIGraphFilter(item.Key)));
                itemBuilder.CloseElement();
                itemBuilder.AddMarkupContent(13, " ");
                itemBuilder.OpenElement(14, "label");
                itemBuilder.AddAttribute(15, "for", item);
                itemBuilder.AddContent(16, Localize[item.Key].Value);
                itemBuilder.CloseElement();
                itemBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws one CirculationChartsPartial per item, titled with its infographics name; when
        /// IsNullOrEmpty holds, it shows a light card with a fixed message instead.
        /// </summary>
        private void RenderCirculation(RenderTreeBuilder builder)
        {
            if (!model.CirculationVMs.IsNullOrEmpty())
            {
                builder.OpenComponent<Loop<CirculationVM>>(38);
                builder.AddAttribute(39, "Items", model.CirculationVMs);
                builder.AddAttribute(40, "ChildContent", (RenderFragment<CirculationVM>)(item => itemBuilder =>
                {
                    itemBuilder.OpenComponent<CirculationChartsPartial>(41);
                    itemBuilder.AddAttribute(42, "Model", item);
                    itemBuilder.AddAttribute(43, "AppendTitle", " - " + item.InfographicsName);
                    itemBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<Card>(44);
                builder.AddAttribute(45, "Background", Background.Light);
                builder.AddAttribute(46, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.AddMarkupContent(47, "No circulation data available");
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Delegates each household to RenderHousehold, falling back to a light card with a fixed
        /// message when IsNullOrEmpty holds.
        /// </summary>
        private void RenderHouseholds(RenderTreeBuilder builder)
        {
            if (!model.HouseholdVMs.IsNullOrEmpty())
            {
                builder.OpenComponent<Loop<HouseholdVM>>(48);
                builder.AddAttribute(49, "Items", model.HouseholdVMs);
                builder.AddAttribute(50, "ChildContent", (RenderFragment<HouseholdVM>)(household => householdBuilder => RenderHousehold(householdBuilder, household)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<Card>(88);
                builder.AddAttribute(89, "Background", Background.Light);
                builder.AddAttribute(90, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.AddMarkupContent(91, "No coverage data available");
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Draws a heatmap card for the household followed by its time-series table partial. The
        /// card is hidden when the household has no active map nodes, but the table sits outside
        /// the card and still renders.
        /// </summary>
        private void RenderHousehold(RenderTreeBuilder builder, HouseholdVM household)
        {
            builder.OpenComponent<Card>(51);
            builder.AddAttribute(52, "Size", Size.Large);
            builder.AddAttribute(53, "Background", Background.Light);
            builder.AddAttribute(54, "Class", "mt-5 mr-3 ml-3");
            builder.AddAttribute(55, "Hidden", !household.AnyActiveMapNodes);
            builder.AddAttribute(56, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(57);
                cardBuilder.AddAttribute(58, "Class", "mr-4 d-flex justify-content-between");
                cardBuilder.AddAttribute(59, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(60, "div");
                    headerBuilder.AddAttribute(61, "class", "header--left");
                    headerBuilder.AddMarkupContent(62, "Hushållstäckning ");
                    headerBuilder.AddContent(63, household.CurrentPeriod);
                    headerBuilder.AddMarkupContent(64, " ");
                    headerBuilder.OpenComponent<Loading>(65);
                    headerBuilder.AddAttribute(66, "IsLoading", isLoading);
                    headerBuilder.AddAttribute(67, "Class", "ml-3");
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                    headerBuilder.OpenElement(69, "div");
                    headerBuilder.AddAttribute(70, "class", "header--right");
                    headerBuilder.OpenComponent<Info>(71);
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.OpenComponent<CardBody>(73);
                cardBuilder.AddAttribute(74, "ChildContent", (RenderFragment)(bodyBuilder =>
                {
                    bodyBuilder.OpenElement(75, "div");
                    bodyBuilder.AddAttribute(76, "style", "display: flex; justify-content: center; align-items: center; position: relative;");
                    bodyBuilder.OpenComponent<Heatmap>(77);
                    bodyBuilder.AddAttribute(78, "ChildContent", (RenderFragment)(heatmapBuilder =>
                    {
                        heatmapBuilder.OpenComponent<Loop<HeatmapNodeModel>>(79);
                        // Adds one HeatmapNode per map node, each receiving its node model as
                        // Region.
                        heatmapBuilder.AddAttribute(80, "Items", household.MapNodes);
                        heatmapBuilder.AddAttribute(81, "ChildContent", (RenderFragment<HeatmapNodeModel>)(node => nodeBuilder =>
                        {
                            nodeBuilder.OpenComponent<HeatmapNode>(82);
                            nodeBuilder.AddAttribute(83, "Region", node);
                            nodeBuilder.CloseComponent();
                        }));
                        heatmapBuilder.CloseComponent();
                    }));
                    bodyBuilder.CloseComponent();
                    bodyBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.OpenComponent<HouseholdTsTablePartial>(85);
            builder.AddAttribute(86, "Model", household);
            builder.AddAttribute(87, "IsLoading", isLoading);
            builder.CloseComponent();
        }
    }
}
