/*
 * A Blazor page component that shows a paged, sortable table of podcast rows from the query string
 * of the current URL, built in code rather than Razor markup. On start and on each matching
 * navigation, the query is read into a PodFilterQuery and passed to PodService.GetSearchBody. The
 * result is stored in model, with its row list copied to rows, and BuildRenderTree draws from
 * both. Sorting and paging never call the service directly: they only navigate to a URL with new
 * query parameters, and the LocationChanged handler then reloads. The handler is attached in
 * OnInitialized and detached in Dispose.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using System.Web;
using Belneno.Shared.Enums;
using Belneno.Shared.Models;
using Belneno.Web.Builders;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages.PoddIndex
{
    [Authorize]
    [AllowAnonymous]
    [Layout(typeof(MinimalLayout))]    
    [Route("/poddindex/sr")]
    public class SRIFrame : PageComponent, IDisposable
    {        
        /// <summary>
        /// Raw SVG markup, emitted unescaped through AddMarkupContent by RenderValueWithTrend; the
        /// up icon is green and the down icon is red.
        /// </summary>
        private const string TrendUpIcon = "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#7cca0c\" points=\"5 0 10 5 0 5\"></polygon></svg>";
        private const string TrendDownIcon = "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#cd0c17\" points=\"0 0 10 0 5 5\"></polygon></svg>";

        private bool isLoading = false;
        /// <summary>
        /// True until the first LoadData in OnInitializedAsync finishes; while set, BuildRenderTree
        /// renders only the Loading component.
        /// </summary>
        private bool isInitializing = true;
        string error;        
        /// <summary>
        /// Set only in OnInitialized, by an exact string match of the app's base URI against a
        /// fixed site address.
        /// </summary>
        bool isPoddIndexSite = false;
        [Inject]
        public Services.IPodService PodService { get; set; } = default!;
        [Inject]
        public IUrlBuilder UrlBuilder { get; set; } = default!;
        private SearchPodVM model = new();
        private List<PodTargetRow> rows = new();
        protected override void OnInitialized()
        {
            // Subscribed here and removed in Dispose; without the removal, navigations after
            // disposal would still run LoadData on this instance.
            NavigationManager.LocationChanged += LocationChanged;
            var poddIndexSite = string.Empty;
            poddIndexSite = "https://podindex-partner.example/";
            // Equals is ordinal and exact, so a difference in scheme, case or trailing slash
            // leaves the flag false.
            if (NavigationManager.BaseUri.Equals(poddIndexSite))
            {
                isPoddIndexSite = true;
            }
        }
        protected override async Task OnInitializedAsync()
        {
            isInitializing = true;
            await LoadData();
            isInitializing = false;
        }
        /// <summary>
        /// async void because it is an event handler, so the caller does not await it and nothing
        /// observes its exceptions. It reloads only when the PathAtContains checks pass:
        /// "poddindex" at position 0, and neither "podcast" nor "supplier" at position 1.
        /// </summary>
        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            if (NavigationManager.PathAtContains(0, "poddindex") && !NavigationManager.PathAtContains(1, "podcast") && !NavigationManager.PathAtContains(1, "supplier"))
            {
                // The first StateHasChanged renders the current state before the await. The second
                // one is needed because a render from an event handler is not triggered
                // automatically after LoadData completes.
                StateHasChanged();
                await LoadData();
                StateHasChanged();
            }
        }

        async Task LoadData()
        {
            isLoading = true;
            var query = NavigationManager.QueryAsObject<PodFilterQuery>();
            // In debug mode a service exception propagates to the caller; otherwise it is reported
            // through Layout.AddErrorMessage and model keeps its previous value.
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
            // Get tablerows
            rows = model.PagedTargetRows?.Items.ToList();
            isLoading = false;            
        }

        async Task Export()
        {
            isLoading = true;
            // Exports with the same filters as the displayed table, because both read the current
            // query string.
            var query = NavigationManager.QueryAsObject<PodFilterQuery>();
            try
            {
                var result = await PodService.Export(query);
                // A null result is not treated as an exception; it only sets the error text.
                // Exceptions from either Export or DownloadFile go to the layout's error display.
                if (result != null)
                    await DownloadFile(result);
                else
                    error = "File not returned";
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);                
            }
            // Reached on success, null result and exception alike, because the catch does not
            // rethrow.
            isLoading = false;
        }

        void SortTable(string sortBy)
        {
            var currentSort = NavigationManager.GetQueryParamValue("Sort");
            var currentDirection = NavigationManager.GetQueryParamValue("Direction");

            // Toggles direction only when the clicked column is already the sort column. For
            // example, with Sort=Reach and Direction=asc, clicking Reach gives desc. With
            // Direction=desc, clicking Reach gives asc again. Clicking any other column always
            // starts at asc.
            var direction = currentSort.Equals(sortBy, StringComparison.InvariantCultureIgnoreCase) && !currentDirection.Equals(SortDirections.Desc.ToString(), StringComparison.InvariantCultureIgnoreCase)
                ? SortDirections.Desc.ToString()
                : SortDirections.Asc.ToString();

            // Keeps the other query parameters of the current URI, replaces sort and direction,
            // and sets the path to /poddindex/search.
            var newUrl = UrlBuilder
                .Begin(NavigationManager.Uri)
                .SetPath($"/poddindex/search")
                .UpsertQuery("sort", sortBy)
                .UpsertQuery("direction", direction)
                .ToUrl();
            NavigationManager.NavigateTo(newUrl);
        }

        /// <summary>
        /// Only the query part of the given URI is kept; for example, "...?page=3" becomes BaseUri
        /// + "poddindex/sr?page=3". A null URI yields null.
        /// </summary>
        string? CreatePaginationUrl(Uri? uri)
        {
            if (uri == null)
                return null;
            return NavigationManager.BaseUri + "poddindex/sr" + uri.Query;
        }

        #region EventSubscripers
        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }
        #endregion
        #region Methods        
        private string GetSupplierLogoUrl(Guid supplierId)
        {
            // Composes the logo address from the configured API base URL and the supplier id;
            // RenderTableRow calls it once per row.
            return $"{AppSettings.ClientConfigurations.Api.BaseUrl}podcast/v1/suppliers/{supplierId}/logo";
        }
        #endregion
        #region Rendering
        /// <summary>
        /// Sequence numbers here and in the helpers are fixed per source position so the Blazor
        /// diff can match nodes between renders. Reusing a number for a different node, or
        /// computing one from loop data, would break that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isInitializing)
            {
                builder.OpenComponent<Loading>(0);
                builder.AddAttribute(1, "IsLoading", true);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(2, "div");
            builder.OpenComponent<Card>(3);
            builder.AddAttribute(4, "Size", Size.Large);
            builder.AddAttribute(5, "Background", Background.None);
            builder.AddAttribute(6, "Class", "mt-0 mr-0 mb-0 ml-0");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardBody>(8);
            builder.AddAttribute(9, "Class", "layout-table");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderTable);
            builder.CloseComponent();

            // The footer is rendered only when there is at least one index page. pagedItems
            // captures the current PagedTargetRows for the footer lambda.
            if (model.PagedTargetRows?.IndexPages?.Any() == true)
            {
                var pagedItems = model.PagedTargetRows;
                builder.OpenComponent<CardFooter>(139);
                builder.AddAttribute(140, "ChildContent", (RenderFragment)(footer => RenderPagination(footer, pagedItems)));
                builder.CloseComponent();
            }
        }

        private void RenderTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Table<PodTargetRow>>(11);
            builder.AddAttribute(12, "Items", (IList<PodTargetRow>)rows);
            builder.AddAttribute(13, "HeadContent", (RenderFragment)RenderTableHead);
            // RowTemplate is a RenderFragment<PodTargetRow>; the Table component invokes it per
            // item, and it forwards to RenderTableRow.
            builder.AddAttribute(88, "RowTemplate", (RenderFragment<PodTargetRow>)(item => row => RenderTableRow(row, item)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Two header rows. The first has two empty cells followed by one cell spanning seven
        /// columns with the week label. The second has the seven sortable column headers.
        /// </summary>
        private void RenderTableHead(RenderTreeBuilder builder)
        {
            builder.OpenElement(14, "tr");
            builder.AddAttribute(15, "role", "row");
            builder.AddMarkupContent(16, "<th role=\"columnheader\"></th><th role=\"columnheader\"></th>");
            builder.OpenElement(17, "th");
            builder.AddAttribute(18, "role", "columnheader");
            builder.AddAttribute(19, "colspan", "7");
            builder.AddAttribute(20, "scope", "colgroup");
            builder.AddAttribute(21, "class", "text-right");
            builder.OpenElement(22, "span");
            builder.AddAttribute(23, "class", "source");
            builder.AddContent(24, "Poddindex v.");
            builder.AddContent(25, model.CurrentWeek);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "tr");
            builder.AddAttribute(28, "role", "row");
            // Each call uses its base sequence number through base+4, so the bases are at least
            // eight apart to keep ranges from overlapping; for example, 53 uses 53 to 57 and the
            // next call starts at 62.
            RenderHeadCell(builder, 29, "#", "Index", false);
            RenderHeadCell(builder, 37, "Distributör", "SupplierName", false);
            RenderHeadCell(builder, 45, "Podcast", "PodcastName", false);
            RenderHeadCell(builder, 53, "Teknisk Medieräckvidd", "Reach", true);
            RenderHeadCell(builder, 62, "Förändring", "ReachPercentage", true);
            RenderHeadCell(builder, 71, "Starter/Nedladdningar", "Streams", true);
            RenderHeadCell(builder, 80, "Förändring", "StreamsPercentage", true);
            builder.CloseElement();
        }

        /// <summary>
        /// The sortBy key is captured by the click callback, which calls SortTable. It is also
        /// compared with the "sort" query value to decide whether this header's arrow is active.
        /// </summary>
        private void RenderHeadCell(RenderTreeBuilder builder, int sequence, string title, string sortBy, bool alignRight)
        {
            builder.OpenComponent<DetachedTableHead>(sequence);
            builder.AddAttribute(sequence + 1, "Title", title);
            builder.AddAttribute(sequence + 2, "Clicked", EventCallback.Factory.Create<string>(this, () => SortTable(sortBy)));
            if (alignRight)
            {
                // base+3 is used only for right-aligned headers; leaving it out for the others
                // still keeps the remaining sequence numbers stable.
                builder.AddAttribute(sequence + 3, "Align", Align.Right);
            }
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(arrow =>
            {
                arrow.OpenComponent<SortArrow>(0);
                arrow.AddAttribute(1, "IsActive", NavigationManager.GetQueryParamValueEquals("sort", sortBy));
                // Direction is checked against the lowered "desc" string independently of sortBy.
                // Arrows that are not active still get the same IsDecending value.
                arrow.AddAttribute(2, "IsDecending", NavigationManager.GetQueryParamValueEquals("direction", SortDirections.Desc.ToLoweredString()));
                arrow.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderTableRow(RenderTreeBuilder builder, PodTargetRow item)
        {
            builder.OpenComponent<TableData>(89);
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(cell => cell.AddContent(91, item.Index)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(93);
            builder.AddAttribute(94, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(95, "a");
                cell.AddAttribute(96, "href", item.SupplierHref);
                cell.AddAttribute(97, "target", "_blank");
                cell.OpenElement(98, "img");
                cell.AddAttribute(99, "title", item.SupplierName);
                cell.AddAttribute(100, "src", GetSupplierLogoUrl(item.SupplierId));
                cell.AddAttribute(101, "alt", item.SupplierName + " logotyp");
                cell.AddAttribute(102, "width", "89");
                // The handler clears itself first so it cannot fire again. It then hides the
                // image's parent link, so a missing logo leaves no broken image or empty link.
                cell.AddAttribute(103, "onerror", "this.onerror=null;this.parentNode.style.display='none';");
                cell.CloseElement();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(105);
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(107, "a");
                cell.AddAttribute(108, "href", item.PodcastHref);
                cell.AddAttribute(109, "target", "_blank");
                cell.AddContent(110, item.PodcastName);
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(112);
            builder.AddAttribute(113, "Align", Align.Right);
            builder.AddAttribute(114, "ChildContent", (RenderFragment)(cell => RenderValueWithTrend(cell, item.FormattedReach, item.ReachPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(121);
            builder.AddAttribute(122, "Align", Align.Right);
            builder.AddAttribute(123, "ChildContent", (RenderFragment)(cell => cell.AddContent(124, item.FormattedReachPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(126);
            builder.AddAttribute(127, "Align", Align.Right);
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(cell => RenderValueWithTrend(cell, item.FormattedStreams, item.StreamsPercentage)));
            builder.CloseComponent();

            builder.OpenComponent<TableData>(135);
            builder.AddAttribute(136, "Align", Align.Right);
            builder.AddAttribute(137, "ChildContent", (RenderFragment)(cell => cell.AddContent(138, item.FormattedStreamsPercentage)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Zero counts as rising: a percentage of 0 shows the up icon. The two icons use different
        /// sequence numbers, 3 and 4, so switching direction replaces the node instead of patching
        /// its markup.
        /// </summary>
        private static void RenderValueWithTrend(RenderTreeBuilder builder, object? value, decimal percentage)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-end");
            builder.AddContent(2, value);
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

        private void RenderPagination(RenderTreeBuilder builder, PagedResult<PodTargetRow> pagedItems)
        {
            builder.OpenElement(141, "ul");
            builder.AddAttribute(142, "class", "paginate d-flex align-items-center");

            builder.OpenElement(143, "li");
            builder.AddAttribute(144, "class", "paginate-arrow");
            builder.OpenElement(145, "a");
            // First and last arrows link through CreatePaginationUrl, so they point at this page
            // with the service-provided page query.
            builder.AddAttribute(146, "href", CreatePaginationUrl(model.PagedTargetRows?.FirstPage));
            builder.AddMarkupContent(147, "«");
            builder.CloseElement();
            builder.CloseElement();

            for (var i = 0; i < model.PagedTargetRows.IndexPages.Count; i++)
            {
                // The page number comes from the "page" query parameter of each index page URI; a
                // missing or non-numeric value gives 0. For example, with queries "?page=1" and
                // "?page=2" and CurrentPage 2, the second entry is rendered as active.
                var pageNumber = int.TryParse(HttpUtility.ParseQueryString(model.PagedTargetRows.IndexPages[i].Query)["page"], out var parsed) ? parsed : 0;
                if (pageNumber == pagedItems.CurrentPage)
                {
                    // The current page gets the active class and no href, so it is not a link
                    // target.
                    builder.OpenElement(148, "li");
                    builder.OpenElement(149, "a");
                    builder.AddAttribute(150, "class", "active");
                    builder.AddContent(151, pageNumber);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(152, "li");
                    builder.OpenElement(153, "a");
                    builder.AddAttribute(154, "href", CreatePaginationUrl(model.PagedTargetRows?.IndexPages[i]));
                    builder.AddContent(155, pageNumber);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            builder.OpenElement(156, "li");
            builder.AddAttribute(157, "class", "paginate-arrow");
            builder.OpenElement(158, "a");
            builder.AddAttribute(159, "href", CreatePaginationUrl(model.PagedTargetRows?.LastPage));
            builder.AddMarkupContent(160, "»");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        #endregion
    }    
}
