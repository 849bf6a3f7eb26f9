/*
 * Renders the authenticated start page, reachable as "/start" or "/b", with a top-list section and
 * a total-reach section of brand cards, both filled from the HomeVM that HomeService returns for
 * the current query string. Data is loaded once during initialization and again on each location
 * change that stays on one of these two paths. The toggle buttons never change state directly;
 * they rewrite the query string and navigate, and the location-change handler then reloads the
 * model. The render tree is built by hand, so each builder call carries a fixed sequence number
 * that must stay unique and stable for its place in the code.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Builders;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using Belneno.Shared.Enums;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages;

/// <summary>
/// The page component holds the loaded model and two loading flags that together decide between
/// placeholder cards, an overlay spinner and real content.
/// </summary>
[Authorize]
[Route("/start")]
[Route("/b")]
public class Index : PageComponent, IDisposable
{
    //Init
    private bool IsInitializing = true;
    /// <summary>
    /// Assigned during initialization from CreatePageBodyRequest; the rendering and loading code
    /// here reads the model instead.
    /// </summary>
    private OverviewBodyRequest bodyRequest = new();
    /// <summary>
    /// Starts as an empty HomeVM so the sections can read it before the first load finishes or when
    /// that load fails.
    /// </summary>
    private HomeVM model = new();
    /// <summary>
    /// True only while LoadData is waiting on HomeService, on the first load and on reloads alike.
    /// </summary>
    private bool isLoading;


    [Inject] public IHomeService HomeService { get; set; }


    [Inject] public IUrlBuilder UrlBuilder { get; set; }

    protected override void OnInitialized()
    {
        // Subscribing here, before OnInitializedAsync runs, means navigations during the first
        // load are also caught; Dispose removes the handler again.
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // While this flag is true, both sections draw skeleton cards, and the LoadingContainer
        // overlay stays hidden even though isLoading is true.
        IsInitializing = true;
        bodyRequest = CreatePageBodyRequest();
        await LoadData();
        IsInitializing = false;
    }



    /// <summary>
    /// Declared async void because it is an event handler, so nothing awaits it; LoadData catches
    /// its own exceptions so none escape from here.
    /// </summary>
    private async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        // The event also fires when this page navigates away, for example to "/s" from a top-list
        // link, so the reload only happens while the path is still "/start" or "/b".
        if (!NavigationManager.PathEquals("/start", "/b")) return;
        // The first render shows the new query at once, since the toggle buttons read their
        // pressed state from the URL; the second shows the model once it has arrived.
        StateHasChanged();
        await LoadData();
        StateHasChanged();
    }

    /// <summary>
    /// Reads the query string into a TotalReachQuery, so the loaded data follows the view and time
    /// parameters that the toggle buttons set.
    /// </summary>
    private async Task LoadData()
    {
        isLoading = true;
        try
        {
            var query = NavigationManager.QueryAsObject<TotalReachQuery>();
            model = await HomeService.GetHomeBody(query);
        }
        catch (Exception e)
        {
            // On failure the previous model is kept and the error goes to the layout, so the page
            // keeps showing the old data instead of breaking.
            await Layout.AddErrorMessage(e);
        }

        // Reached on success and on failure alike, because the catch block does not rethrow.
        isLoading = false;
    }

    /// <summary>
    /// Navigates to "/b" with one query parameter set to the given value, keeping the other query
    /// parameters from the current URI.
    /// </summary>
    private void RouteToQuerySelf(string key, string value)
    {
        var paramValue = NavigationManager.GetQueryParamValue(key);
        // When the parameter already holds this value, no navigation happens, so pressing an
        // already active button causes no reload.
        if (paramValue != value)
        {
            var path = QueryBuilder
                .Begin(NavigationManager.Uri)
                .SetPath("/b")
                .UpsertQuery(key, value)
                .ToUrl();
            var uri = new Uri(path);
            // When the built address has no query left, navigates to "/start" instead of a bare "/b".
            if (uri.PathAndQuery == "/b")
            {
                // The last two arguments turn off a forced reload and history replacement, so this
                // stays a client-side navigation with a new history entry, which fires
                // LocationChanged.
                NavigationManager.NavigateTo("/start", false, false);
            }
            else
            {
                NavigationManager.NavigateTo(path, false, false);
            }
        }
    }

    /// <summary>
    /// Opens the full list page "/s" filtered by the chosen platform code.
    /// </summary>
    private void HandleTopListNavigation(string platformCode)
    {
        // The five UpsertQueryIf defaults (size all, view detailed, sort, weekly time, descending
        // direction) apply only when leaving from "/start" or "/b"; from any other path, only the
        // path and platform key change.
        var url = UrlBuilder
            .Begin(NavigationManager.Uri)
            .SetPath("/s")
            .UpsertConcatQuery(BaseSideFilterSectionTypes.Platform.ToLoweredString(), platformCode)
            .UpsertQueryIf(NavigationManager.PathEquals("/start", "/b"), "size", "all")
            .UpsertQueryIf(NavigationManager.PathEquals("/start", "/b"), "view", "detailed")
            .UpsertQueryIf(NavigationManager.PathEquals("/start", "/b"), "sort", "räckvidd")
            .UpsertQueryIf(NavigationManager.PathEquals("/start", "/b"), "time", "weekly")
            .UpsertQueryIf(NavigationManager.PathEquals("/start", "/b"), "direction", SortDirections.Desc.ToString())
            .ToUrl();
        NavigationManager.NavigateTo(url, false, false);
    }

    //Button variables
    private bool IsReachDetailed => NavigationManager.GetQueryParamValueEquals("view", "detailed");
    /// <summary>
    /// Both flags compare the query parameter against one exact value, so a missing parameter or
    /// any other value, such as "start", counts as summed view and weekly order.
    /// </summary>
    private bool IsReachOrderDaily => NavigationManager.GetQueryParamValueEquals("time", "daily");


    private void SetReachDetailed()
    {
        RouteToQuerySelf("view", "detailed");
    }

    /// <summary>
    /// Sets view to "start", which IsReachDetailed reads as not detailed.
    /// </summary>
    private void SetReachSummed()
    {
        RouteToQuerySelf("view", "start");
    }

    /// <summary>
    /// Sets time to "start", which IsReachOrderDaily reads as not daily.
    /// </summary>
    private void SetReachOrderWeek()
    {
        RouteToQuerySelf("time", "start");
    }

    private void SetReachOrderDay()
    {
        RouteToQuerySelf("time", "daily");
    }

    /// <summary>
    /// Removes the handler from NavigationManager so a disposed page no longer receives
    /// LocationChanged or reloads data.
    /// </summary>
    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingContainer>(0);
        // The overlay appears only on reloads; during the first load the skeleton cards take its
        // place.
        builder.AddAttribute(1, "IsLoading", !IsInitializing && isLoading);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "layout-front");
        // The top-list section uses sequences 5 to 61 and the total-reach section uses 63 and up,
        // so the two never share a number.
        BuildTopListSection(builder);
        builder.AddMarkupContent(62, "\n");
        BuildTotalReachSection(builder);
        builder.CloseElement();
    }

    /// <summary>
    /// Shared placeholder content for every loading card; it shows one paragraph bar and three
    /// title bars while isLoading is true.
    /// </summary>
    private RenderFragment LoadingSkeleton => builder =>
    {
        builder.OpenComponent<Skeleton>(14);
        builder.AddAttribute(15, "IsVisible", isLoading);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<SkeletonParagraph>(17);
            content.CloseComponent();
            content.AddMarkupContent(18, "\n");
            content.OpenComponent<SkeletonTitle>(19);
            content.CloseComponent();
            content.AddMarkupContent(20, "\n");
            content.OpenComponent<SkeletonTitle>(21);
            content.CloseComponent();
            content.AddMarkupContent(22, "\n");
            content.OpenComponent<SkeletonTitle>(23);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    };

    private void BuildTopListSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "layout-section");
        builder.AddMarkupContent(7, "<div class=\"section--header\"><div class=\"section--header-left\">\nTopplistor<br></div></div>\n");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "layout-box--small cols-4-fixed  box-sizing d-flex flex-wrap");
        // Exactly four placeholder cards are drawn during the first load; the loop reuses sequence
        // 10, which is allowed for repeated output from the same code location.
        if (IsInitializing)
        {
            for (var i = 0; i < 4; i++)
            {
                builder.OpenComponent<Card>(10);
                builder.AddAttribute(11, "Background", Background.None);
                builder.AddAttribute(12, "Style", "background-color: #F7F7F7");
                builder.AddAttribute(13, "ChildContent", LoadingSkeleton);
                builder.CloseComponent();
            }
        }
        else if (!model.TopListModel.AnyTopLists && !model.TopListModel.AnyTopListItems)
        {
            // The empty message appears only when the model reports neither top lists nor top-list
            // items; if either exists, the Loop is rendered with whatever Items holds.
            builder.AddMarkupContent(24, "<span>Ingen data tillgänglig</span>");
        }
        else
        {
            builder.OpenComponent<Loop<TopListModel>>(25);
            builder.AddAttribute(26, "Items", model.TopListModel.Items);
            // Each TopListModel in Items becomes one card through BuildTopListCard, which receives
            // the list as its argument.
            builder.AddAttribute(27, "ChildContent", (RenderFragment<TopListModel>)(list => content => BuildTopListCard(content, list)));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds one dark card with a header link, one row per list item, and a "Visa alla" link at
    /// the bottom.
    /// </summary>
    private void BuildTopListCard(RenderTreeBuilder builder, TopListModel list)
    {
        builder.OpenComponent<Card>(28);
        builder.AddAttribute(29, "Background", Background.Dark);
        builder.AddAttribute(30, "Size", Size.Small);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CardHeader>(32);
            content.AddAttribute(33, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(34, "a");
                // The header link and the bottom link both call HandleTopListNavigation with the
                // same platform code, so both open the same filtered list.
                header.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTopListNavigation(list.PlatformCode)));
                header.AddMarkupContent(36, "\nTopp 5<br>\n");
                header.AddContent(37, list.Title);
                header.CloseElement();
            }));
            content.CloseComponent();
            content.AddMarkupContent(38, "\n");
            // Sequences 42 to 55 used by BuildTopListRow sit inside this Loop's item fragment,
            // which is why the numbering jumps from 41 to 56 here.
            content.OpenComponent<Loop<TopListItemModel>>(39);
            content.AddAttribute(40, "Items", list.TopListItems);
            content.AddAttribute(41, "ChildContent", (RenderFragment<TopListItemModel>)(item => row => BuildTopListRow(row, item)));
            content.CloseComponent();
            content.AddMarkupContent(56, "\n");
            content.OpenElement(57, "div");
            content.AddAttribute(58, "class", "read-more");
            content.OpenElement(59, "a");
            content.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTopListNavigation(list.PlatformCode)));
            content.AddContent(61, "Visa alla");
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static because it reads only the item: a title link with a subtitle on the left and the
    /// formatted reach on the right.
    /// </summary>
    private static void BuildTopListRow(RenderTreeBuilder builder, TopListItemModel item)
    {
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "small-list--row d-flex justify-content-between align-items-center");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "small-list--left");
        builder.OpenElement(46, "a");
        builder.AddAttribute(47, "href", item.Href);
        builder.AddContent(48, item.Title);
        builder.AddMarkupContent(49, "\n");
        builder.OpenElement(50, "span");
        builder.AddContent(51, item.SubTitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "small-list--right");
        builder.AddContent(55, item.FormattedReach);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the total-reach header with its source text and the two button groups, then the grid
    /// of brand cards.
    /// </summary>
    private void BuildTotalReachSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "layout-section");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "toolbar sticky d-flex justify-content-between");
        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "section--header-left");
        builder.AddMarkupContent(69, "\nTotalräckvidd i tusental<br>\n");
        builder.OpenElement(70, "span");
        builder.AddAttribute(71, "class", "source");
        builder.AddContent(72, model.TotalListsModel.Source);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(73, "\n");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "section--header-right d-flex");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "section--header-buttons align-self-end");
        builder.AddMarkupContent(78, "<span class=\"info-text\">Vy:</span>\n");
        // Each toggle button gets a sequence block of six numbers (for example 79 to 84) because
        // BuildToggleButton numbers its frames 0 to 5 inside its own region.
        BuildToggleButton(builder, 79, "detail-sum-view", IsReachDetailed, SetReachDetailed, "Detaljerad");
        builder.AddMarkupContent(85, "\n");
        BuildToggleButton(builder, 86, "detail-sum-view", !IsReachDetailed, SetReachSummed, "Summerad");
        builder.AddMarkupContent(92, "\n");
        builder.AddMarkupContent(93, "<span class=\"info-text\">Sortera på:</span>\n");
        // The "Vecka" button is pressed whenever time is not "daily", so exactly one button in
        // each group is pressed at a time.
        BuildToggleButton(builder, 94, "filter-week-day", !IsReachOrderDaily, SetReachOrderWeek, "Vecka");
        builder.AddMarkupContent(100, "\n");
        BuildToggleButton(builder, 101, "filter-week-day", IsReachOrderDaily, SetReachOrderDay, "Dag");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(107, "\n");
        builder.OpenElement(108, "div");
        builder.AddAttribute(109, "class", "layout-card--small front-brand-cards box-sizing d-flex flex-wrap");
        if (IsInitializing)
        {
            // Eight light placeholder cards are drawn during the first load, against four in the
            // top-list section.
            for (var i = 0; i < 8; i++)
            {
                builder.OpenComponent<Card>(110);
                builder.AddAttribute(111, "Background", Background.Light);
                builder.AddAttribute(112, "ChildContent", LoadingSkeleton);
                builder.CloseComponent();
            }
        }
        else if (!model.TotalListsModel.AnyTotalLists)
        {
            // Shown when AnyTotalLists is false once initialization has finished, including after
            // a failed first load that left the model empty.
            builder.AddMarkupContent(123, "<span>No data</span>");
        }
        else
        {
            // Each brand item is drawn by BuildBrandCard; sequences 127 to 190 belong to that
            // method and its helpers.
            builder.OpenComponent<Loop<HomeBrandItemModel>>(124);
            builder.AddAttribute(125, "Items", model.TotalListsModel.TotalLists);
            builder.AddAttribute(126, "ChildContent", (RenderFragment<HomeBrandItemModel>)(item => content => BuildBrandCard(content, item)));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one text button; aria-pressed carries the pressed state in lowercase text, and the
    /// data-toggle-group value ties the two buttons of a pair together.
    /// </summary>
    private void BuildToggleButton(RenderTreeBuilder builder, int sequence, string group, bool isPressed, Action onClick, string text)
    {
        // The region gives the button frames their own sequence space, so the same method can be
        // called four times in one parent with numbers 0 to 5 each time.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "text-btn");
        builder.AddAttribute(2, "data-toggle-group", group);
        builder.AddAttribute(3, "aria-pressed", BoolExtensions.ToLowerString(isPressed));
        // The callback has this component as its receiver, so after the click Blazor re-renders
        // the page; the real change comes from the navigation that onClick starts.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Draws a brand card with its ranking, an optional gold-standard badge, a logo link and name,
    /// and then either the summary or the detailed reach block.
    /// </summary>
    private void BuildBrandCard(RenderTreeBuilder builder, HomeBrandItemModel item)
    {
        builder.OpenComponent<Card>(127);
        builder.AddAttribute(128, "Background", Background.Light);
        builder.AddAttribute(129, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(130, "div");
            content.AddAttribute(131, "class", "small-brand--header");
            content.OpenElement(132, "div");
            content.AddAttribute(133, "class", "small-brand--ranking");
            content.AddContent(134, item.Ranking);
            content.CloseElement();
            // The badge markup is added only for items flagged IsGoldStandard; otherwise the
            // header holds just the ranking.
            if (item.IsGoldStandard)
            {
                content.AddMarkupContent(135, "<div class=\"small-brand--standard\"><a href=\"https://iabsverige.se/goldstandard/\" target=\"_blank\" class=\"tooltip\"><img src=\"img/gold-standard-gold.png\" alt=\"Goldstandard\">\n<span class=\"tooltiptext\">Goldstandard</span></a></div>");
            }
            content.CloseElement();
            content.AddMarkupContent(136, "\n");
            content.OpenElement(137, "div");
            content.AddAttribute(138, "class", "small-brand--logo");
            content.OpenElement(139, "a");
            content.AddAttribute(140, "href", item.Href);
            content.OpenElement(141, "img");
            content.AddAttribute(142, "src", item.ImageSrc);
            content.AddAttribute(143, "alt", item.ImageAlt);
            content.CloseElement();
            content.AddMarkupContent(144, "\n");
            content.OpenElement(145, "span");
            content.AddContent(146, item.Name);
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
            // The choice reads the URL at render time, so switching view changes the card layout
            // even before the reloaded model arrives.
            if (!IsReachDetailed)
            {
                BuildBrandSummary(content, item);
            }
            else
            {
                BuildBrandDetails(content, item);
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Summary layout: weekly reach on the left and day reach on the right.
    /// </summary>
    private static void BuildBrandSummary(RenderTreeBuilder builder, HomeBrandItemModel item)
    {
        builder.OpenElement(147, "div");
        builder.AddAttribute(148, "class", "small-brand--content d-flex");
        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "small-brand--left");
        builder.AddMarkupContent(151, "<span>Vecka</span>\n");
        builder.OpenElement(152, "div");
        builder.AddAttribute(153, "class", "small-brand--data");
        builder.AddContent(154, item.FormattedWeekReach);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(155, "\n");
        builder.OpenElement(156, "div");
        builder.AddAttribute(157, "class", "small-brand--right");
        // Items with print statistics label the day column "UTG/Dag" instead of "Dag"; the value
        // shown is FormattedDayReach either way.
        if (item.HasPrintStatistics)
        {
            builder.AddMarkupContent(158, "<span>UTG/Dag</span>");
        }
        else
        {
            builder.AddMarkupContent(159, "<span>Dag</span>");
        }
        builder.OpenElement(160, "div");
        builder.AddAttribute(161, "class", "small-brand--data");
        builder.AddContent(162, item.FormattedDayReach);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Detailed layout: a table with one row per platform of the brand, showing weekly and day
    /// reach, under the same print-dependent day heading as the summary.
    /// </summary>
    private static void BuildBrandDetails(RenderTreeBuilder builder, HomeBrandItemModel item)
    {
        builder.OpenElement(163, "div");
        builder.AddAttribute(164, "class", "small-brand-detailed");
        builder.OpenElement(165, "table");
        builder.OpenElement(166, "thead");
        builder.OpenElement(167, "tr");
        builder.AddMarkupContent(168, "<th></th>\n");
        builder.AddMarkupContent(169, "<th>Vecka</th>");
        if (item.HasPrintStatistics)
        {
            builder.AddMarkupContent(170, "<th>\nUTG/Dag\n</th>");
        }
        else
        {
            builder.AddMarkupContent(171, "<th>\nDag\n</th>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(172, "\n");
        builder.OpenElement(173, "tbody");
        builder.OpenComponent<Loop<HomeBrandPlatform>>(174);
        builder.AddAttribute(175, "Items", item.Platforms);
        // Each platform row links its name to MediaUrl and right-aligns the two formatted reach
        // values.
        builder.AddAttribute(176, "ChildContent", (RenderFragment<HomeBrandPlatform>)(platform => row =>
        {
            row.OpenElement(177, "tr");
            row.OpenElement(178, "td");
            row.AddAttribute(179, "class", "mediatype");
            row.OpenElement(180, "a");
            row.AddAttribute(181, "href", platform.MediaUrl);
            row.AddContent(182, platform.Name);
            row.CloseElement();
            row.CloseElement();
            row.AddMarkupContent(183, "\n");
            row.OpenElement(184, "td");
            row.AddAttribute(185, "class", "text-right");
            row.AddContent(186, platform.FormattedWeekReach);
            row.CloseElement();
            row.AddMarkupContent(187, "\n");
            row.OpenElement(188, "td");
            row.AddAttribute(189, "class", "text-right");
            row.AddContent(190, platform.FormattedDayReach);
            row.CloseElement();
            row.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
