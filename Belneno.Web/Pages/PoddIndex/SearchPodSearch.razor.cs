/*
 * Renders the weekly podcast index search page: a filter component, a sortable and paged table of
 * podcast rows with reach and stream figures, an export button and static partner markup. On first
 * load and on each later in-app navigation to a matching URL, LoadData reads a PodFilterQuery from
 * the current query string, asks PodService for the view model, and refreshes the rows used by the
 * table. Sorting and pagination never change state directly; they build a new URL and navigate to
 * it. The LocationChanged subscription then reloads the data, so the query string is the single
 * source of filter, sort and page state. Dispose removes that subscription.
 */
using Belneno.Web.Builders;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Features.PoddIndex;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using SortDirections = Belneno.Shared.Enums.SortDirections;

namespace Belneno.Web.Pages.PoddIndex
{
    /// <summary>
    /// AllowAnonymous takes precedence over Authorize in ASP.NET Core authorization, so the route
    /// is reachable without signing in.
    /// </summary>
    [Authorize]
    [AllowAnonymous]
    [Layout(typeof(PodLayout))]
    [Route("/poddindex/search")]
    public class SearchPodSearch : PageComponent, IDisposable
    {
        /// <summary>
        /// Trend icons are injected as raw markup next to a formatted value by AddValueWithTrend;
        /// up is used for the non-negative case and down otherwise.
        /// </summary>
        private const string TrendUpIcon =
            "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#7cca0c\" points=\"5 0 10 5 0 5\"></polygon></svg>";

        private const string TrendDownIcon =
            "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#cd0c17\" points=\"0 0 10 0 5 5\"></polygon></svg>";

        /// <summary>
        /// Inline onerror script for logo images; clearing onerror first stops it from firing
        /// again, then the image's parent element is hidden so a broken logo leaves no empty link.
        /// </summary>
        private const string HideLogoOnError = "this.onerror=null;this.parentNode.style.display='none';";

        /// <summary>
        /// Static Swedish explanation of the list and its measures, shown through the Info
        /// component in the card header.
        /// </summary>
        private const string InfoMarkup =
            "<h2>Poddindex</h2>" +
            "<p>Listorna på Poddindex uppvisar föregående veckas tekniska medieräckvidd och lyssningar (nedladdningar/startade strömmar) samt deras utveckling över tid.</p>" +
            "<p>Topp 20 uppvisar enskild veckas tjugo mest populära podcasts, som har en teknisk medieräckvidd på 10 000 lyssnare eller mer.</p>" +
            "<p>Poddar på Poddindex distribueras av Sveriges Radio, Acast, Bauer Media/Podplay och Podspace.</p>" +
            "<h2>Förklaring till måtten i listorna</h2>" +
            "<p>Antal avsnitt: Måttet är en uträkning av enskild podcasts utgivningsfrekvens för den angivna veckan, det vill säga antal avsnitt släppta under vald period (vecka). " +
            "Alla podcasts släpper olika antal avsnitt under olika perioder, detta kan därför variera över tid för enskilda shower/program. " +
            "Många podcasts släpper ett nytt avsnitt varje vecka, medan andra släpper flera avsnitt under en och samma vecka. Det kan vara både en kortversion och en långversion, eller helt nya unika avsnitt som vid nyhetsrapportering. " +
            "Därtill påverkas frekvensen av huruvida distributionsplattformen eller publicisten valt att släppa avsnitt öppet eller exklusivt i exempelvis egna kanaler och sedan eftersläpper i öppna kanaler. Vid eftersläpp uppvisas således missvisande frekvensinformation i Poddindex. " +
            "Mer information finns på sidan <a href=\"https://free.example/poddindex/about\">Om Poddindex</a>.</p>" +
            "<p>Teknisk medieräckvidd: innebär motsvarande IAB Listeners som baseras på antalet unika spelare. Vad som uppvisas är en teknisk veckoräckvidd för alla anslutna poddar, inklusive alla avsnitt ur hela mediekatalogerna. Podcastkonsumtion sker på en mängd plattformar och metoden för att identifiera unikitet kan anpassas beroende på plattform. Exempel på spelare är en webbläsare, en app, eller annan enhet för uppspelning av ljud.</p>" +
            "<p>Förändring: Procentuell förändring mot föregående vecka.</p>" +
            "<p>Starter/Nedladdningar: innebär motsvarande IAB Downloads, som baseras på antalet starter över 60 sekunder och fullständiga nedladdningar, och visar antal lyssningar per vecka. Värdet för lyssningar är högre än räckvidden pga. att samma unika spelare kan starta samma avsnitt flera gånger eller lyssna på flera avsnitt under en given period.</p>" +
            "<p>Förändring: Procentuell förändring mot föregående vecka.</p>" +
            "<p>Är du plattformsaktör eller utgivare, läs om anslutning till Poddindex <a href=\"https://free.example/poddindex/faq\">här</a></p>" +
            "<p>Vill du komma i kontakt med driftansvarig, kontakta <a href=\"mailto:kontakt@operator.example\">kontakt@operator.example</a> på Jaltedex Media Audit. Poddindex uppdateras vanligen varje onsdag eftermiddag.</p>" +
            "<p>Poddindex ägs och drivs av Jaltedex Media Sweden AB.</p>";

        /// <summary>
        /// Static partner and distributor logo block, appended once after the main card on every
        /// full render.
        /// </summary>
        private const string PartnersMarkup =
            "<div class=\"layout-section\"><div class=\"pod-suppliers d-flex\"><div class=\"pod-distributors\"><span class=\"source\">Distributör</span>" +
            "<ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/acast-large.png\" alt=\"Acast logotyp\"></li>" +
            "<li><img src=\"img/brandpod/podplay-large.png\" alt=\"Podplay logotyp\"></li>" +
            "<li><img src=\"img/brandpod/podspace_wordmark_black.png\" alt=\"Podspace logotyp\"></li>" +
            "<li><img src=\"img/brandpod/sverigesradio-large.png\" alt=\"Sveriges Radio logotyp\"></li></ul></div>" +
            "<div class=\"pod-partners\"><span class=\"source\">Partners</span>" +
            "<ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/jaltedex-large.png\" alt=\"Jaltedex logotyp\"></li>" +
            "<li><img src=\"img/brandpod/sverigesannonsorer-large.png\" alt=\"Sveriges Annonsörer logotyp\"></li></ul></div></div></div>";

        [Inject]
        public IPodService PodService { get; set; } = null!;
        [Inject]
        public IUrlBuilder UrlBuilder { get; set; } = null!;

        /// <summary>
        /// Starts true so the first render, which can happen before OnInitializedAsync finishes,
        /// shows only the Loading component instead of a table built from the empty default model.
        /// </summary>
        private bool isInitializing = true;
        /// <summary>
        /// True while data is loading or exporting; it drives the header spinner and disables the
        /// export button.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Error text shown in the header; the span stays hidden while this is null or empty.
        /// </summary>
        private string error = null!;
        /// <summary>
        /// Starts as an empty view model so rendering has a non-null model before the first load;
        /// on a failed load the previous model is kept.
        /// </summary>
        private SearchPodVM model = new SearchPodVM();
        /// <summary>
        /// Rows handed to the Table component, taken from the model's current page after each load.
        /// </summary>
        private List<PodTargetRow> rows = new List<PodTargetRow>();
        private bool isPoddIndexSite;

        protected override void OnInitialized()
        {
            // Subscribes so that in-app navigations, such as those from sort or page links, reload
            // data; the matching unsubscribe is in Dispose.
            NavigationManager.LocationChanged += LocationChanged;

            var urlPoddIndex = $"https://poddindex.example/";

            // Exact string comparison, so a base URI that differs only in case or in the trailing
            // slash does not set the flag.
            if (NavigationManager.BaseUri.Equals(urlPoddIndex))
            {
                isPoddIndexSite = true;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The flag is cleared only after the awaited load, so BuildRenderTree keeps showing
            // the loader until the first model is in place.
            isInitializing = true;
            await LoadData();
            isInitializing = false;
        }

        /// <summary>
        /// Handler for router location changes; being an event handler, it is async void and must
        /// catch nothing itself because LoadData handles errors.
        /// </summary>
        private async void LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            // Reloads only for URLs that PathAtContains reports as "poddindex" at segment 0 and
            // not "podcast" or "supplier" at segment 1, so navigating to a podcast or supplier
            // page does not trigger a search reload.
            if (NavigationManager.PathAtContains(0, "poddindex") &&
                !NavigationManager.PathAtContains(1, "podcast") && 
                !NavigationManager.PathAtContains(1, "supplier"))
            {
                // A plain event handler does not re-render the component automatically, unlike an
                // EventCallback, so the explicit StateHasChanged after the load is what shows the
                // new model.
                StateHasChanged();
                await LoadData();
                StateHasChanged();
            }
        }

        private async Task LoadData()
        {
            isLoading = true;

            // Filters, sort and page all come from the current query string, so the result always
            // matches the URL.
            var query = NavigationManager.QueryAsObject<PodFilterQuery>();

            // In debugging mode the call is left unwrapped so exceptions propagate to the caller;
            // otherwise they are caught and reported through the layout, and the model from the
            // previous load stays.
            if (IsDebugging)
            {
                model = await PodService.GetSearchBody(query);
            }
            else
            {
                try
                {
                    model = await PodService.GetSearchBody(query);
                }
                catch (Exception ex)
                {
                    await Layout.AddErrorMessage(ex);
                }
            }

            // When the model has no paged rows this yields null rather than an empty list.
            rows = model.PagedTargetRows?.Items.ToList();

            isLoading = false;
        }

        private async Task Export()
        {
            // Disables the export button for the duration of the call.
            isLoading = true;

            // Uses the same query as the visible list so the exported file matches the current
            // filters and sort.
            var query = NavigationManager.QueryAsObject<PodFilterQuery>();

            try
            {
                var file = await PodService.Export(query);
                if (file != null)
                    await DownloadFile(file);
                else
                    error = "File not returned";
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }

            isLoading = false;
        }

        /// <summary>
        /// Toggles direction when the same column is clicked again. Example: with Sort=Reach and
        /// Direction=Asc, clicking Reach gives Desc; clicking Reach again gives Asc; clicking
        /// Streams in either case gives Asc.
        /// </summary>
        private void SortTable(string sortBy)
        {
            var previousSortDirection = NavigationManager.GetQueryParamValue("Sort");
            var previousDirection = NavigationManager.GetQueryParamValue("Direction");

            // Both comparisons ignore case, so "desc" and "Desc" in the URL count as the same
            // direction.
            var direction = previousSortDirection.Equals(sortBy, StringComparison.InvariantCultureIgnoreCase) &&
                           !previousDirection.Equals(SortDirections.Desc.ToString(), StringComparison.InvariantCultureIgnoreCase)
                ? SortDirections.Desc.ToString()
                : SortDirections.Asc.ToString();

            // Keeps the rest of the current query and upserts only sort and direction, so the
            // existing filters survive the re-sort.
            var url = UrlBuilder.Begin(NavigationManager.Uri)
                .SetPath("/poddindex/search")
                .UpsertQuery("sort", sortBy)
                .UpsertQuery("direction", direction)
                .ToUrl();

            // Navigation fires LocationChanged, which performs the actual reload.
            NavigationManager.NavigateTo(url);
        }

        /// <summary>
        /// Keeps only the query string of a paging URI from the result and rebases it onto this
        /// page. Example: a URI with query "?page=3&amp;sort=Reach" becomes BaseUri +
        /// "poddindex/search?page=3&amp;sort=Reach".
        /// </summary>
        private string? CreatePaginationUrl(Uri? uri)
        {
            if (uri == null)
            {
                return null;
            }
            var url = $"poddindex/search{uri.Query}";
            return NavigationManager.BaseUri + url;
        }

        /// <summary>
        /// Unsubscribing here matters because NavigationManager outlives the component; without it
        /// the handler would keep reloading a disposed page.
        /// </summary>
        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }

        /// <summary>
        /// The logo URL is built from the configured API base URL and the supplier id; the browser
        /// fetches it directly.
        /// </summary>
        private string GetSupplierLogoUrl(Guid supplierId)
        {
            return AppSettings.ClientConfigurations.Api.BaseUrl + "podcast/v1/suppliers/" + supplierId + "/logo";
        }

        private string GetNetworkLogoUrl(Guid? networkId)
        {
            // A missing network id gives an empty string; RenderRow skips the network cell before
            // reaching this.
            if (networkId == null) return "";
            return AppSettings.ClientConfigurations.Api.BaseUrl + "podcast/v1/networks/" + networkId + "/logo";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While initializing, only the loader is rendered and the method returns early; its
            // sequence numbers 0–1 stay apart from the 2–19 used by the full page.
            if (isInitializing)
            {
                builder.OpenComponent<Loading>(0);
                builder.AddAttribute(1, "IsLoading", true);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-section");
            builder.OpenComponent<Features.PoddIndex.Search>(4);
            builder.AddAttribute(5, "Model", model);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "layout-section");
            builder.OpenElement(8, "h1");
            builder.AddAttribute(9, "class", "ml-4");
            builder.AddContent(10, "År ");
            builder.AddContent(11, model.CurrentYear);
            builder.AddContent(12, " vecka ");
            builder.AddContent(13, model.CurrentWeek);
            builder.CloseElement();
            builder.OpenComponent<Card>(14);
            builder.AddAttribute(15, "Size", Size.Large);
            builder.AddAttribute(16, "Background", Background.Light);
            builder.AddAttribute(17, "Class", "mt-2 mr-3 mb-5 ml-3");
            // The card's body is delegated to RenderCardContent, which builds its own subtree with
            // its own sequence numbers.
            builder.AddAttribute(18, "ChildContent", new RenderFragment(RenderCardContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(19, PartnersMarkup);
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddAttribute(1, "Class", "sticky d-flex justify-content-between mb-3");
            builder.AddAttribute(2, "ChildContent", new RenderFragment(RenderCardHeader));
            builder.CloseComponent();

            builder.OpenComponent<CardBody>(3);
            builder.AddAttribute(4, "Class", "layout-table");
            builder.AddAttribute(5, "ChildContent", new RenderFragment(RenderTable));
            builder.CloseComponent();

            // The footer is rendered only when there is at least one index page; the paged result
            // is captured in a local so the lambda uses the value seen at render time.
            if (model.PagedTargetRows?.IndexPages?.Any() == true)
            {
                var pagedItems = model.PagedTargetRows;
                builder.OpenComponent<CardFooter>(6);
                builder.AddAttribute(7, "ChildContent", new RenderFragment(footer => RenderPagination(footer, pagedItems)));
                builder.CloseComponent();
            }
        }

        private void RenderCardHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "section--header-left d-flex align-items-end");
            builder.OpenComponent<Loading>(2);
            // Passed the live loading flag so reloads after navigation or export show a spinner in
            // the header while the table stays visible.
            builder.AddAttribute(3, "IsLoading", isLoading);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "section--header-right d-flex align-items-center");
            builder.OpenComponent<Info>(6);
            builder.AddAttribute(7, "Class", "mr-3");
            builder.AddAttribute(8, "TextTemplate", new RenderFragment(text => text.AddMarkupContent(0, InfoMarkup)));
            builder.CloseComponent();
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "class", "text-btn export");
            builder.AddAttribute(11, "aria-pressed", "false");
            // Blazor leaves out a boolean attribute that is false, so the button is enabled
            // whenever isLoading is false.
            builder.AddAttribute(12, "disabled", isLoading);
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Export));
            builder.AddContent(14, "Exportera");
            builder.CloseElement();
            builder.OpenElement(15, "span");
            // Hidden whenever there is no error text, so the span takes no visible space in the
            // normal case.
            builder.AddAttribute(16, "hidden", string.IsNullOrEmpty(error));
            builder.AddContent(17, error);
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Table<PodTargetRow>>(0);
            builder.AddAttribute(1, "Items", rows);
            builder.AddAttribute(2, "HeadContent", new RenderFragment(RenderTableHead));
            // The row template is a function of the row item that returns a fragment; each row is
            // built by RenderRow with its own builder.
            builder.AddAttribute(3, "RowTemplate", new RenderFragment<PodTargetRow>(item => row => RenderRow(row, item)));
            builder.CloseComponent();
        }

        private void RenderTableHead(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "tr");
            builder.AddAttribute(1, "role", "row");
            // Two empty header cells plus a colspan of 7 give 9 columns, matching the 9 sortable
            // heads below and the 9 cells each row renders.
            builder.AddMarkupContent(2, "<th role=\"columnheader\"></th><th role=\"columnheader\"></th>");
            builder.OpenElement(3, "th");
            builder.AddAttribute(4, "role", "columnheader");
            builder.AddAttribute(5, "colspan", "7");
            builder.AddAttribute(6, "scope", "colgroup");
            builder.AddAttribute(7, "class", "text-right");
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "source");
            builder.AddContent(10, "Poddindex v.");
            builder.AddContent(11, model.CurrentWeek);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "tr");
            builder.AddAttribute(13, "role", "row");
            // The last argument right-aligns the numeric columns to match the right-aligned data
            // cells in RenderRow.
            AddSortableHead(builder, 14, "#", "Index", false);
            AddSortableHead(builder, 15, "Distributör", "SupplierName", false);
            AddSortableHead(builder, 16, "Publicist", "NetworkName", false);
            AddSortableHead(builder, 17, "Podcast", "PodcastName", false);
            AddSortableHead(builder, 18, "Antal avsnitt", "PodcastFrequency", true);
            AddSortableHead(builder, 19, "Teknisk Medieräckvidd", "Reach", true);
            AddSortableHead(builder, 20, "Förändring", "ReachPercentage", true);
            AddSortableHead(builder, 21, "Starter/Nedladdningar", "Streams", true);
            AddSortableHead(builder, 22, "Förändring", "StreamsPercentage", true);
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps each head in a region keyed by the caller's sequence number, so the inner sequence
        /// numbers 0–4 can repeat across calls without confusing Blazor's diff.
        /// </summary>
        private void AddSortableHead(RenderTreeBuilder builder, int sequence, string title, string sortBy, bool alignRight)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<DetachedTableHead>(0);
            builder.AddAttribute(1, "Title", title);
            // The lambda captures this head's sortBy, so each head sorts by its own column while
            // ignoring the string the callback passes in.
            builder.AddAttribute(2, "Clicked", EventCallback.Factory.Create<string>(this, () => SortTable(sortBy)));
            // Without right alignment, sequence 3 is simply skipped; Blazor allows gaps in
            // sequence numbers.
            if (alignRight)
            {
                builder.AddAttribute(3, "Align", Align.Right);
            }
            builder.AddAttribute(4, "ChildContent", new RenderFragment(arrow =>
            {
                arrow.OpenComponent<SortArrow>(0);
                // The arrow is active when the "sort" query value equals this head's key; the
                // descending state is read from the shared "direction" value and is the same for
                // every head.
                arrow.AddAttribute(1, "IsActive", NavigationManager.GetQueryParamValueEquals("sort", sortBy));
                arrow.AddAttribute(2, "IsDecending", NavigationManager.GetQueryParamValueEquals("direction", SortDirections.Desc.ToLoweredString()));
                arrow.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void RenderRow(RenderTreeBuilder builder, PodTargetRow item)
        {
            builder.OpenComponent<TableData>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(cell => cell.AddContent(0, item.Index)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(2);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(cell =>
            {
                cell.OpenElement(0, "a");
                // Each logo links to the supplier page; on image error the inline script hides the
                // link.
                cell.AddAttribute(1, "href", item.SupplierHref);
                cell.OpenElement(2, "img");
                cell.AddAttribute(3, "title", item.SupplierName);
                cell.AddAttribute(4, "src", GetSupplierLogoUrl(item.SupplierId));
                cell.AddAttribute(5, "alt", item.SupplierName + " logotyp");
                cell.AddAttribute(6, "width", "89");
                cell.AddAttribute(7, "onerror", HideLogoOnError);
                cell.CloseElement();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(4);
            builder.AddAttribute(5, "ChildContent", new RenderFragment(cell =>
            {
                // Rows without a network get an empty cell.
                if (!item.NetworkId.HasValue)
                {
                    return;
                }

                cell.OpenElement(0, "a");
                cell.AddAttribute(1, "href", item.NetworkHref);
                cell.OpenElement(2, "img");
                cell.AddAttribute(3, "title", item.NetworkName);
                cell.AddAttribute(4, "src", GetNetworkLogoUrl(item.NetworkId));
                cell.AddAttribute(5, "alt", item.NetworkName + " logotyp");
                cell.AddAttribute(6, "width", "89");
                // On image error the logo link is hidden and the hidden text link below, found by
                // the podcast id, is shown, so the network name replaces a broken logo.
                cell.AddAttribute(7, "onerror", HideLogoOnError + "document.getElementById('" + item.PodcastId.ToString() + "').style.display='inline';");
                cell.CloseElement();
                cell.CloseElement();
                cell.OpenElement(8, "a");
                cell.AddAttribute(9, "href", item.NetworkHref);
                // The podcast id is used as the element id that the onerror script looks up; it
                // only works while each podcast appears once on the page.
                cell.AddAttribute(10, "id", item.PodcastId);
                cell.AddAttribute(11, "style", "display: none");
                cell.AddContent(12, item.NetworkName);
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(6);
            builder.AddAttribute(7, "ChildContent", new RenderFragment(cell =>
            {
                cell.OpenElement(0, "a");
                cell.AddAttribute(1, "href", item.PodcastHref);
                cell.AddContent(2, item.PodcastName);
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(8);
            builder.AddAttribute(9, "Align", Align.Right);
            builder.AddAttribute(10, "ChildContent", new RenderFragment(cell =>
            {
                // A missing frequency shows a dash instead of an empty cell.
                if (item.PodcastFrequency.HasValue)
                {
                    cell.AddContent(0, item.PodcastFrequency);
                }
                else
                {
                    cell.AddMarkupContent(1, "<span>-</span>");
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(11);
            builder.AddAttribute(12, "Align", Align.Right);
            // The reach column shows the formatted figure with a trend icon based on the raw
            // percentage; the formatted percentage gets its own column next to it.
            builder.AddAttribute(13, "ChildContent", new RenderFragment(cell => AddValueWithTrend(cell, item.FormattedReach, item.ReachPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(14);
            builder.AddAttribute(15, "Align", Align.Right);
            builder.AddAttribute(16, "ChildContent", new RenderFragment(cell => cell.AddContent(0, item.FormattedReachPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(17);
            builder.AddAttribute(18, "Align", Align.Right);
            builder.AddAttribute(19, "ChildContent", new RenderFragment(cell => AddValueWithTrend(cell, item.FormattedStreams, item.StreamsPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(20);
            builder.AddAttribute(21, "Align", Align.Right);
            builder.AddAttribute(22, "ChildContent", new RenderFragment(cell => cell.AddContent(0, item.FormattedStreamsPercentage)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Static because it uses only its arguments and constants; callers pass the preformatted
        /// text and the raw change value that chooses the icon.
        /// </summary>
        private static void AddValueWithTrend(RenderTreeBuilder builder, string formattedValue, decimal percentage)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-end");
            builder.AddContent(2, formattedValue);
            // The two branches use different sequence numbers, 3 and 4, so Blazor's diff treats a
            // switch between up and down as a replacement rather than an update.
            if (percentage.GreaterOrEquals(0m))
            {
                builder.AddMarkupContent(3, TrendUpIcon);
            }
            else
            {
                builder.AddMarkupContent(4, TrendDownIcon);
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the first-page arrow, one link per index page and the last-page arrow; the caller
        /// guarantees that IndexPages is non-empty, so PagedTargetRows is non-null in the loop.
        /// </summary>
        private void RenderPagination(RenderTreeBuilder builder, Belneno.Shared.Models.PagedResult<PodTargetRow> pagedItems)
        {
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "paginate d-flex align-items-center");

            builder.OpenElement(2, "li");
            builder.AddAttribute(3, "class", "paginate-arrow");
            builder.OpenElement(4, "a");
            builder.AddAttribute(5, "href", CreatePaginationUrl(model.PagedTargetRows?.FirstPage));
            builder.AddMarkupContent(6, "«");
            builder.CloseElement();
            builder.CloseElement();

            for (var i = 0; i < model.PagedTargetRows.IndexPages.Count; i++)
            {
                var pageUri = model.PagedTargetRows.IndexPages[i];
                // The page number is read from each URI's "page" query value; a missing or
                // non-numeric value becomes 0.
                var pageNumber = int.TryParse(HttpUtility.ParseQueryString(pageUri.Query)["page"], out var parsedPage) ? parsedPage : 0;

                builder.OpenElement(7, "li");
                builder.OpenElement(8, "a");
                // Example: with index pages 1, 2 and 3 and CurrentPage 2, pages 1 and 3 get links
                // and page 2 gets the "active" class with no href.
                if (pageNumber == pagedItems.CurrentPage)
                {
                    builder.AddAttribute(9, "class", "active");
                }
                else
                {
                    // Links go through CreatePaginationUrl, so clicking a page navigates and
                    // LocationChanged loads that page.
                    builder.AddAttribute(10, "href", CreatePaginationUrl(pageUri));
                }
                builder.AddContent(11, pageNumber);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(12, "li");
            builder.AddAttribute(13, "class", "paginate-arrow");
            builder.OpenElement(14, "a");
            // The last-page arrow mirrors the first-page arrow.
            builder.AddAttribute(15, "href", CreatePaginationUrl(model.PagedTargetRows?.LastPage));
            builder.AddMarkupContent(16, "»");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
