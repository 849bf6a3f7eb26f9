/*
 * Renders the Poddindex top page: a search component, the week's top-list table with view buttons,
 * pagination and export, reach chart cards, news previews, info text and partner logos. Data comes
 * from PodService.GetSearchBody, using a filter read from the URL query. OnInitializedAsync first
 * redirects to the current week and year when either query value is missing, and then loads. Later
 * URL changes reach LocationChanged, which reloads the data. The view buttons call
 * ToggleCommercial, which refetches with a commercial filter that is never written to the URL. The
 * loaders and the hand-written BuildRenderTree share the fields model, rows, isTopCommercial,
 * isLoading and error, and the render helpers take a base sequence number and add fixed offsets to
 * it.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Web;

namespace Belneno.Web.Pages.PoddIndex
{
    /// <summary>
    ///  Top page for PoddIndex
    /// </summary>
    [Authorize, AllowAnonymous]
    [Layout(typeof(PodLayout))]
    [Route("/p")]
    [Route("/poddindex")]
    [Route("/poddindex/top")]
    public class SearchPodTop : PageComponent, IDisposable
    {
        /// <summary>
        /// While true, BuildRenderTree renders only the Loading component and none of the page. It
        /// starts true so the first render shows the spinner, and OnInitializedAsync clears it
        /// after the first load.
        /// </summary>
        private bool isInitializing = true;
        /// <summary>
        /// Drives the Loading indicator in the card header and disables the export button. It is
        /// set by LoadData, Export and ToggleCommercial.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// The chosen view: null for the "Alla" button, true for "Kommersiella" and false for
        /// "Public Service". LoadData resets it to null, so any URL-driven reload returns the view
        /// to "Alla".
        /// </summary>
        bool? isTopCommercial = null;
        /// <summary>
        /// Holds the last successful search result. When a fetch throws outside debugging, the
        /// previous model stays in place.
        /// </summary>
        Models.ViewModels.SearchPodVM model = new();
        /// <summary>
        /// The rows given to the table. They are copied from model.PagedTargetRows after each load
        /// or toggle.
        /// </summary>
        List<Models.ViewModels.PodTargetRow> rows = new();
        /// <summary>
        /// Set only when Export gets no file back. The span in the header is hidden while this is
        /// null or empty.
        /// </summary>
        private string? error;

        /// <summary>
        /// Set in OnInitialized only when the base URI matches one fixed site address exactly.
        /// </summary>
        private bool isPoddIndexSite = false;

        /// <summary>
        /// Raw SVG markup, inserted with AddMarkupContent by Trend after a value whose change is
        /// not negative.
        /// </summary>
        private const string ArrowUp = "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#7cca0c\" points=\"5 0 10 5 0 5\"></polygon></svg>";
        /// <summary>
        /// Raw SVG markup, inserted by Trend after a value whose change is below zero.
        /// </summary>
        private const string ArrowDown = "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#cd0c17\" points=\"0 0 10 0 5 5\"></polygon></svg>";

        /// <summary>
        /// Swedish help text in raw HTML, passed to the Info component's TextTemplate in
        /// RenderHeader. It is emitted as markup, not encoded text.
        /// </summary>
        private const string InfoText =
            "<h2>Poddindex</h2>\r\n" +
            "<p>Listorna på Poddindex uppvisar föregående veckas tekniska medieräckvidd och lyssningar (nedladdningar/startade strömmar) samt deras utveckling över tid.</p>\r\n" +
            "<p>Topp 20 uppvisar enskild veckas tjugo mest populära podcasts, som har en teknisk medieräckvidd på 10 000 lyssnare eller mer.</p>\r\n" +
            "<p>Poddar på Poddindex distribueras av Sveriges Radio, Acast, Bauer Media/Podplay och Podspace.</p>\r\n" +
            "<h2>Förklaring till måtten i listorna</h2>\r\n" +
            "<p>\r\n" +
            "Antal avsnitt: Måttet är en uträkning av enskild podcasts utgivningsfrekvens för den angivna veckan, det vill säga antal avsnitt släppta under vald period (vecka).\r\n" +
            "Alla podcasts släpper olika antal avsnitt under olika perioder, detta kan därför variera över tid för enskilda shower/program.\r\n" +
            "Många podcasts släpper ett nytt avsnitt varje vecka, medan andra släpper flera avsnitt under en och samma vecka. Det kan vara både en kortversion och en långversion, eller helt nya unika avsnitt som vid nyhetsrapportering.\r\n" +
            "Därtill påverkas frekvensen av huruvida distributionsplattformen eller publicisten valt att släppa avsnitt öppet eller exklusivt i exempelvis egna kanaler och sedan eftersläpper i öppna kanaler. Vid eftersläpp uppvisas således missvisande frekvensinformation i Poddindex.\r\n" +
            "Mer information finns på sidan <a href=\"https://info.example/poddindex/about\">Om Poddindex</a>.\r\n" +
            "</p>\r\n" +
            "<p>Teknisk medieräckvidd: innebär motsvarande IAB Listeners som baseras på antalet unika spelare. Vad som uppvisas är en teknisk veckoräckvidd för alla anslutna poddar, inklusive alla avsnitt ur hela mediekatalogerna. Podcastkonsumtion sker på en mängd plattformar och metoden för att identifiera unikitet kan anpassas beroende på plattform. Exempel på spelare är en webbläsare, en app, eller annan enhet för uppspelning av ljud.</p>\r\n" +
            "<p>Förändring: Procentuell förändring mot föregående vecka.</p>\r\n" +
            "<p>Starter/Nedladdningar: innebär motsvarande IAB Downloads, som baseras på antalet starter över 60 sekunder och fullständiga nedladdningar, och visar antal lyssningar per vecka. Värdet för lyssningar är högre än räckvidden pga. att samma unika spelare kan starta samma avsnitt flera gånger eller lyssna på flera avsnitt under en given period.</p>\r\n" +
            "<p>Förändring: Procentuell förändring mot föregående vecka.</p>\r\n" +
            "<p>Är du plattformsaktör eller utgivare, läs om anslutning till Poddindex <a href=\"https://info.example/poddindex/faq\">här</a></p>\r\n" +
            "<p>Vill du komma i kontakt med driftansvarig, kontakta <a href=\"mailto:drift@poddindex.example\">drift@poddindex.example</a> på Jaltedex Media Audit. Poddindex uppdateras vanligen varje onsdag eftermiddag.</p>\r\n" +
            "<p>Poddindex ägs och drivs av Jaltedex Media Sweden AB.</p>";

        /// <summary>
        /// Raw HTML block of distributor and partner logos, appended as the last frame of
        /// BuildRenderTree.
        /// </summary>
        private const string PartnerLogos =
            "<div class=\"layout-section\"><div class=\"pod-suppliers d-flex\"><div class=\"pod-distributors\"><span class=\"source\">Distributör</span>\r\n" +
            "<ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/acast-large.png\" alt=\"Acast logotyp\"></li>\r\n" +
            "<li><img src=\"img/brandpod/podplay-large.png\" alt=\"Podplay logotyp\"></li>\r\n" +
            "<li><img src=\"img/brandpod/podspace_wordmark_black.png\" alt=\"Podspace logotyp\"></li>\r\n" +
            "<li><img src=\"img/brandpod/sverigesradio-large.png\" alt=\"Sveriges Radio logotyp\"></li></ul></div>\r\n" +
            "<div class=\"pod-partners\"><span class=\"source\">Partners</span>\r\n" +
            "<ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/jaltedex-large.png\" alt=\"Jaltedex logotyp\"></li>\r\n" +
            "<li><img src=\"img/brandpod/sverigesannonsorer-large.png\" alt=\"Sveriges Annonsörer logotyp\"></li></ul></div></div></div>";

        /// <summary>
        /// Gets or sets the PodService
        /// </summary>
        [Inject]
        public Services.IPodService PodService { get; set; } = default!;

        /// <summary>
        /// Gets or sets the UrlBuilder
        /// </summary>
        [Inject]
        public Builders.IUrlBuilder UrlBuilder { get; set; } = default!;

        /// <summary>
        /// Runs before OnInitializedAsync. It subscribes to URL changes and records whether the
        /// page is served from the dedicated site.
        /// </summary>
        protected override void OnInitialized()
        {
            // This subscription is paired with the unsubscribe in Dispose. Without that pairing,
            // the NavigationManager would keep calling LocationChanged on a disposed component.
            NavigationManager.LocationChanged += LocationChanged;

            string poddSite = "https://poddindex.example/";

            // string.Equals here is ordinal and case-sensitive, so a different case or a missing
            // trailing slash leaves isPoddIndexSite false.
            if (NavigationManager.BaseUri.Equals(poddSite))
            {
                isPoddIndexSite = true;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Both week and year must be present in the query. If either is missing, the page
            // fetches the current period and moves to a URL that contains both.
            if (!NavigationManager.IsQueryParamActive("week") || !NavigationManager.IsQueryParamActive("year"))
            {
                var podPeriod = await PodService.GetCurrentPodPeriod();
 
                // The URL is built from the current URI with the path forced to /poddindex and
                // week and year set from the service's period. The other query values come from
                // the current URI.
                var url = UrlBuilder
                        .Begin(NavigationManager.Uri)
                        .SetPath("/poddindex")
                        .UpsertQuery("week", podPeriod.Week)
                        .UpsertQuery("year", podPeriod.Year)
                        .ToUrl();
                // The arguments are forceLoad false and replace false: a client-side navigation
                // that adds a history entry instead of reloading the app.
                NavigationManager.NavigateTo(url, false, false);

                
            }
            // isInitializing is set to true again so the spinner stays up for the whole first
            // load. Clearing it afterwards lets the full page render.
            isInitializing = true;
            await LoadData();
            isInitializing = false;
        }

        /// <summary>
        /// An async void method, because it must match the LocationChanged event signature, so
        /// nothing awaits it. Reloads only for paths whose first segment contains "poddindex" and
        /// whose second segment is neither a podcast nor a supplier page.
        /// </summary>
        private async void LocationChanged(object? sender, LocationChangedEventArgs e)
        {

            // do not listen for location changes if on supplier or podcast page
            if (NavigationManager.PathAtContains(0, "poddindex")
                && !NavigationManager.PathAtContains(1, "podcast")
                && !NavigationManager.PathAtContains(1, "supplier"))
            {
                // This handler is not a Blazor event callback, so the component does not re-render
                // on its own. The render after LoadData is what shows the new model and rows.
                StateHasChanged();
                await LoadData();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Reads the filter from the current query string, fetches the search body, and then
        /// rebuilds the table rows from it.
        /// </summary>
        private async Task LoadData()
        {
            isLoading = true;
            var filter = NavigationManager.QueryAsObject<Models.Queries.PodFilterQuery>();
            // When debugging, service exceptions are not caught, so they propagate to the caller.
            // Otherwise they are reported through the layout and the old model is kept.
            if (IsDebugging)
            {
                model = await PodService.GetSearchBody(filter);
            }
            else
            {
                try
                {
                    model = await PodService.GetSearchBody(filter);
                }
                catch (Exception ex)
                {
                    await Layout.AddErrorMessage(ex);
                }
            }

            // Any URL-driven load shows the unfiltered view again, which resets the pressed state
            // of the view buttons.
            isTopCommercial = null;
            // Copies the current page of rows out of the paged result.
            rows = model.PagedTargetRows?.Items.ToList()!;
            isLoading = false;
        }

        /// <summary>
        /// Builds an export query from the URL plus the state on screen, asks the service for a
        /// file, and hands it to DownloadFile.
        /// </summary>
        private async Task Export()
        {
            isLoading = true;
            Models.Queries.PodFilterQuery query = NavigationManager.QueryAsObject<Models.Queries.PodFilterQuery>()!;
            try
            {
                // The commercial filter lives only in isTopCommercial, not in the URL, so it is
                // copied here. bool.ToString gives "True" or "False", and null stays null for the
                // "Alla" view.
                query.Iscommercial = isTopCommercial?.ToString();
                // Week and year come from the loaded model, not the query string, so the export
                // matches the week shown in the heading.
                query.Week = model.CurrentWeek.ToString();
                query.Year = model.CurrentYear.ToString();

                var result = await PodService.Export(query);
                if (result is not null)
                {
                    await DownloadFile(result);
                }
                else
                {
                    error = "File not returned";
                }
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
            isLoading = false;
        }

        /// <summary>
        /// Handles the three view buttons. It refetches with an Iscommercial filter while leaving
        /// the URL unchanged.
        /// </summary>
        async Task ToggleCommercial(bool? isCommercial = null)
        {
            isTopCommercial = isCommercial;
            // Renders before the fetch so the pressed state of the buttons changes at once instead
            // of after the service call.
            StateHasChanged();

            isLoading = true;
            // A null choice becomes an empty filter value. True or false become "True" or "False"
            // through bool.ToString.
            var c = isCommercial == null ? string.Empty : isCommercial.ToString();
            var filter = NavigationManager.QueryAsObject<Models.Queries.PodFilterQuery>()!;
            filter.Iscommercial = c;
            // A service failure is reported through the layout and the previous model stays in
            // place.
            try
            {
                model = await PodService.GetSearchBody(filter);
                rows = model.PagedTargetRows?.Items.ToList()!;
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
            isLoading = false;
        }

        /// <summary>
        /// Keeps only the query part of a paging URI and attaches it to this app's poddindex path.
        /// For example, a URI whose query is "?page=2" becomes BaseUri followed by
        /// "poddindex?page=2". A null URI gives a null href.
        /// </summary>
        private string? CreatePaginationUrl(Uri? uri)
        {
            if (uri == null) { return null; }
            return NavigationManager.BaseUri + "poddindex" + uri.Query;
        }

        /// <summary>
        /// A relative link to the news list, opened at page 1 with ten items per page.
        /// </summary>
        public string PodNewsHref => "poddindex/news?page=1&size=10&indexes=6";

        /// <summary>
        /// Removes the handler added in OnInitialized, so LocationChanged is not raised on this
        /// component after disposal.
        /// </summary>
        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }

        /// <summary>
        /// True when the query text from NavigationManager is non-empty.
        /// </summary>
        public bool IsFilteredView { get => !string.IsNullOrEmpty(NavigationManager.Query()); }

        /// <summary>
        /// Points the image at the API's logo route for the supplier id, under the configured API
        /// base URL.
        /// </summary>
        private string GetSupplierLogoUrl(Guid supplierId)
            => $"{AppSettings.ClientConfigurations.Api.BaseUrl}podcast/v1/suppliers/{supplierId}/logo";

        /// <summary>
        /// A null network id gives an empty src. The onerror handler in LogoLink then hides the
        /// link instead of showing a broken image.
        /// </summary>
        private string GetNetworkLogoUrl(Guid? networkId)
            => networkId is null
                ? ""
                : $"{AppSettings.ClientConfigurations.Api.BaseUrl}podcast/v1/networks/{networkId}/logo";

        /// <summary>
        /// Builds the page by hand. Sequence numbers must stay fixed per position for Blazor's
        /// diffing, so new frames need numbers that do not collide with those already used here or
        /// with the ranges the helpers claim.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // During the first load, only the spinner is rendered and the method returns early, so
            // none of the model-dependent markup is built.
            if (isInitializing)
            {
                builder.OpenComponent<Loading>(0);
                builder.AddAttribute(1, "IsLoading", true);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-section");
            // The search component gets the whole model, so it reflects the same week and filters
            // as the table.
            builder.OpenComponent<Features.PoddIndex.Search>(4);
            builder.AddAttribute(5, "Model", model);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "layout-section");
            builder.OpenElement(9, "h1");
            builder.AddAttribute(10, "class", "ml-4");
            builder.AddMarkupContent(11, "Topp 20 år ");
            builder.AddContent(12, model.CurrentYear);
            builder.AddContent(13, " vecka ");
            builder.AddContent(14, model.CurrentWeek);
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n");
            builder.OpenComponent<Card>(16);
            builder.AddAttribute(17, "Size", Size.Large);
            builder.AddAttribute(18, "Background", Background.Light);
            builder.AddAttribute(19, "Class", "mt-2 mr-3 mb-5 ml-3");
            // The card's content is a separate fragment. Numbers 21 to 231 are taken by that
            // fragment and its nested parts, which is why this method continues at 232.
            builder.AddAttribute(20, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(232, "\r\n");

            builder.OpenElement(233, "div");
            builder.AddAttribute(234, "class", "layout-section cols-2 d-flex flex-wrap mt-5 mr-3 mb-3 ml-3");
            // RenderChartLoop claims its base number plus four more, so the next frame here starts
            // at 240.
            RenderChartLoop(builder, 235, model.ReachChartCardsFirstRow);
            builder.CloseElement();
            builder.AddMarkupContent(240, "\r\n");

            builder.OpenElement(241, "div");
            builder.AddAttribute(242, "class", "layout-section cols-2 d-flex flex-wrap mt-3 mr-3 mb-3 ml-3");
            // Two chart rows share this div: 243 to 247 for the second row and 249 to 253 for the
            // third, so the next element starts at 254.
            RenderChartLoop(builder, 243, model.ReachChartCardsSecondRow);
            builder.AddMarkupContent(248, "\r\n");
            RenderChartLoop(builder, 249, model.ReachChartCardsThirdRow);
            builder.CloseElement();

            builder.OpenElement(254, "div");
            builder.AddAttribute(255, "class", "layout-section mt-55 mr-3 ml-3");
            builder.OpenElement(256, "div");
            builder.AddAttribute(257, "class", "podindex-main");
            builder.AddMarkupContent(258, "<h2 class=\"mb-3\">Nyheter</h2>\r\n");
            builder.OpenElement(259, "div");
            builder.AddAttribute(260, "class", "d-flex");
            builder.OpenComponent<Loop<Models.PodNewsModel>>(261);
            builder.AddAttribute(262, "Items", model.PodNewsPaged?.Items);
            // Each news item is rendered as a NewsPreview inside the Loop. A null PodNewsPaged
            // gives the Loop null Items.
            builder.AddAttribute(263, "ChildContent", (RenderFragment<Models.PodNewsModel>)(news => newsBuilder =>
            {
                newsBuilder.OpenComponent<NewsPreview>(264);
                newsBuilder.AddAttribute(265, "Model", news);
                newsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(266, "\r\n");
            builder.OpenElement(267, "div");
            builder.AddAttribute(268, "class", "pod--news-more text-center mt-5");
            // RenderNavLink uses its base number plus four, so the next frame here starts at 275.
            RenderNavLink(builder, 269, PodNewsHref, "text-btn", "Se alla nyheter");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(275, "\r\n");

            builder.OpenElement(276, "div");
            builder.AddAttribute(277, "class", "layout-section");
            builder.OpenElement(278, "div");
            builder.AddAttribute(279, "class", "pod--news-info");
            builder.AddMarkupContent(280, "<p>Är du plattformsaktör eller utgivare, läs om anslutning till Poddindex <a href=\"https://info.example/poddindex/faq\">här</a>.</p>\r\n");
            builder.AddMarkupContent(281, "<p>Vill du komma i kontakt med driftansvarig, kontakta <a href=\"mailto:drift@poddindex.example\">drift@poddindex.example</a> på Jaltedex Media Audit. Poddindex uppdateras vanligen varje onsdag eftermiddag.</p>\r\n");
            builder.AddMarkupContent(282, "<p>Poddindex ägs och drivs av Jaltedex Media Sweden AB.</p>\r\n");
            builder.OpenElement(283, "div");
            builder.AddAttribute(284, "class", "pod--news-more mt-4");
            builder.AddMarkupContent(285, "<span class=\"source mt-2 mb-3\">Mer info</span>\r\n");
            builder.OpenElement(286, "div");
            builder.AddAttribute(287, "class", "flex");
            // Each nav link claims five numbers (288 to 292, 295 to 299, 302 to 306), which leaves
            // the gaps for the line breaks between them.
            RenderNavLink(builder, 288, "poddindex/about", "text-btn mr-2", "Om poddindex");
            builder.AddMarkupContent(294, "\r\n");
            RenderNavLink(builder, 295, "poddindex/faq", "text-btn mr-2 pl-4 pr-4", "FAQ");
            builder.AddMarkupContent(301, "\r\n");
            RenderNavLink(builder, 302, "poddindex/measure", "text-btn", "Mätstandard");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(308, "\r\n");
            builder.AddMarkupContent(309, PartnerLogos);
        }

        /// <summary>
        /// Fills the top-list card with a sticky header, the table body, and a pagination footer
        /// that appears only when the paged result has index pages.
        /// </summary>
        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(21);
            builder.AddAttribute(22, "Class", "sticky d-flex justify-content-between mb-3");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)RenderHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(82, "\r\n");
            builder.OpenComponent<CardBody>(83);
            builder.AddAttribute(84, "Class", "layout-table");
            builder.AddAttribute(85, "ChildContent", (RenderFragment)RenderTable);
            builder.CloseComponent();

            var pagedItems = model.PagedTargetRows;
            if (pagedItems?.IndexPages?.Any() == true)
            {
                builder.OpenComponent<CardFooter>(210);
                builder.AddAttribute(211, "ChildContent", (RenderFragment)(footer =>
                {
                    footer.OpenElement(212, "ul");
                    footer.AddAttribute(213, "class", "paginate d-flex align-items-center");
                    footer.OpenElement(214, "li");
                    footer.AddAttribute(215, "class", "paginate-arrow");
                    footer.OpenElement(216, "a");
                    // The first-page arrow and the last-page arrow link to the paged result's
                    // FirstPage and LastPage URIs through CreatePaginationUrl.
                    footer.AddAttribute(217, "href", CreatePaginationUrl(model.PagedTargetRows?.FirstPage));
                    footer.AddMarkupContent(218, "«");
                    footer.CloseElement();
                    footer.CloseElement();

                    for (var i = 0; i < model.PagedTargetRows.IndexPages.Count; i++)
                    {
                        var pageUri = model.PagedTargetRows.IndexPages[i];
                        // The page number is read from the "page" value in the index page's query.
                        // A query such as "?page=3&size=20" gives 3, while a missing or
                        // non-numeric value gives 0.
                        var page = int.TryParse(HttpUtility.ParseQueryString(pageUri.Query)["page"], out var number) ? number : 0;
                        // The current page is shown as an active anchor without an href. Every
                        // other page links to its own query through CreatePaginationUrl.
                        if (page == pagedItems.CurrentPage)
                        {
                            footer.OpenElement(219, "li");
                            footer.OpenElement(220, "a");
                            footer.AddAttribute(221, "class", "active");
                            footer.AddContent(222, page);
                            footer.CloseElement();
                            footer.CloseElement();
                        }
                        else
                        {
                            footer.OpenElement(223, "li");
                            footer.OpenElement(224, "a");
                            footer.AddAttribute(225, "href", CreatePaginationUrl(pageUri));
                            footer.AddContent(226, page);
                            footer.CloseElement();
                            footer.CloseElement();
                        }
                    }

                    footer.OpenElement(227, "li");
                    footer.AddAttribute(228, "class", "paginate-arrow");
                    footer.OpenElement(229, "a");
                    footer.AddAttribute(230, "href", CreatePaginationUrl(model.PagedTargetRows?.LastPage));
                    footer.AddMarkupContent(231, "»");
                    footer.CloseElement();
                    footer.CloseElement();
                    footer.CloseElement();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Left side: the three view buttons and the loading indicator. Right side: the info popup,
        /// the export button and the export error text.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "section--header-left d-flex align-items-end");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "view-group-ungroup");
            builder.AddMarkupContent(28, "<span class=\"info-text\">Vy:</span>\r\n");
            // The pressed flag for "Alla" comes from IfNull on isTopCommercial. The other two
            // buttons use the value, or its negation, with false when it is null; negating a null
            // bool? stays null in C#.
            RenderViewButton(builder, 29, "view-group text-btn", isTopCommercial.IfNull("true", "false"), null, "Alla");
            builder.AddMarkupContent(35, "\r\n");
            RenderViewButton(builder, 36, "view-ungroup text-btn", isTopCommercial.ValueOrDefault(false).ToLowerString(), true, "Kommersiella");
            builder.AddMarkupContent(42, "\r\n");
            RenderViewButton(builder, 43, "view-ungroup text-btn", (!isTopCommercial).ValueOrDefault(false).ToLowerString(), false, "Public Service");
            builder.CloseElement();
            builder.AddMarkupContent(49, "\r\n");
            builder.OpenComponent<Loading>(50);
            builder.AddAttribute(51, "IsLoading", isLoading);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "section--header-right d-flex align-items-center");
            builder.OpenComponent<Info>(55);
            builder.AddAttribute(56, "Class", "mr-3");
            builder.AddAttribute(57, "TextTemplate", (RenderFragment)(text => text.AddMarkupContent(58, InfoText)));
            builder.CloseComponent();
            builder.AddMarkupContent(71, "\r\n");
            builder.OpenElement(72, "button");
            builder.AddAttribute(73, "class", "text-btn export");
            builder.AddAttribute(74, "aria-pressed", "false");
            // Export is wrapped in an EventCallback, so Blazor re-renders the component when it
            // completes.
            builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Export));
            builder.AddAttribute(76, "disabled", isLoading);
            builder.AddContent(77, "Exportera");
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n");
            builder.OpenElement(79, "span");
            builder.AddAttribute(80, "hidden", string.IsNullOrEmpty(error));
            builder.AddContent(81, error);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence to sequence+5. The callers space their bases seven apart (29, 36, 43) to
        /// leave room for a line break between buttons.
        /// </summary>
        private void RenderViewButton(RenderTreeBuilder builder, int sequence, string cssClass, string pressed, bool? isCommercial, string text)
        {
            builder.OpenElement(sequence, "button");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, "data-toggle-group", "view-group-ungroup");
            builder.AddAttribute(sequence + 3, "aria-pressed", pressed);
            // The lambda captures isCommercial, so each button refetches with its own filter
            // value.
            builder.AddAttribute(sequence + 4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleCommercial(isCommercial)));
            builder.AddContent(sequence + 5, text);
            builder.CloseElement();
        }

        /// <summary>
        /// The table takes rows as items. The head and row templates are separate fragments with
        /// their own numbering.
        /// </summary>
        private void RenderTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Table<Models.ViewModels.PodTargetRow>>(86);
            builder.AddAttribute(87, "Items", rows);
            builder.AddAttribute(88, "HeadContent", (RenderFragment)RenderTableHead);
            builder.AddAttribute(144, "RowTemplate", (RenderFragment<Models.ViewModels.PodTargetRow>)RenderRow);
            builder.CloseComponent();
        }

        private void RenderTableHead(RenderTreeBuilder builder)
        {
            builder.OpenElement(89, "tr");
            builder.AddAttribute(90, "role", "row");
            // The first header row has two empty cells and a cell spanning seven columns, which
            // adds up to the nine columns built in the second row and in RenderRow.
            builder.AddMarkupContent(91, "<th role=\"columnheader\"></th>\r\n<th role=\"columnheader\"></th>\r\n");
            builder.OpenElement(92, "th");
            builder.AddAttribute(93, "role", "columnheader");
            builder.AddAttribute(94, "colspan", "7");
            builder.AddAttribute(95, "scope", "colgroup");
            builder.AddAttribute(96, "class", "text-right");
            builder.OpenElement(97, "span");
            builder.AddAttribute(98, "class", "source");
            builder.AddContent(99, "Poddindex v.");
            builder.AddContent(100, model.CurrentWeek);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(101, "\r\n");

            builder.OpenElement(102, "tr");
            builder.AddAttribute(103, "role", "row");
            // Each call uses its base through base+3. Right-aligned columns are spaced five apart
            // (120, 125, …), but +4 is never used.
            RenderHeadCell(builder, 104, "#", "Index");
            RenderHeadCell(builder, 108, "Distributör", "SupplierName");
            RenderHeadCell(builder, 112, "Publicist", "NetworkName");
            RenderHeadCell(builder, 116, "Podcast", "PodcastName");
            RenderHeadCell(builder, 120, "Antal avsnitt", "PodcastFrequency", true);
            RenderHeadCell(builder, 125, "Teknisk Medieräckvidd", "Reach", true);
            RenderHeadCell(builder, 130, "Förändring", "ReachPercentage", true);
            RenderHeadCell(builder, 135, "Starter/Nedladdningar", "Streams", true);
            RenderHeadCell(builder, 140, "Förändring", "StreamsPercentage", true);
            builder.CloseElement();
        }

        /// <summary>
        /// The Align attribute is added only for right-aligned columns. Skipping sequence+1 is
        /// allowed because the numbers only need to rise in order.
        /// </summary>
        private static void RenderHeadCell(RenderTreeBuilder builder, int sequence, string title, string field, bool alignRight = false)
        {
            builder.OpenComponent<TableHead<Models.ViewModels.PodTargetRow>>(sequence);
            if (alignRight)
            {
                builder.AddAttribute(sequence + 1, "Align", Align.Right);
            }
            builder.AddAttribute(sequence + 2, "Title", title);
            builder.AddAttribute(sequence + 3, "Field", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment for one row with nine cells, in the same order as the header cells
        /// from RenderTableHead.
        /// </summary>
        private RenderFragment RenderRow(Models.ViewModels.PodTargetRow item) => builder =>
        {
            RenderCell(builder, 145, cell => cell.AddContent(0, item.Index));
            RenderCell(builder, 149, LogoLink(item.SupplierHref, item.SupplierName, GetSupplierLogoUrl(item.SupplierId)));
            RenderCell(builder, 160, LogoLink(item.NetworkHref, item.NetworkName, GetNetworkLogoUrl(item.NetworkId)));
            RenderCell(builder, 171, cell =>
            {
                cell.OpenElement(0, "a");
                cell.AddAttribute(1, "href", item.PodcastHref);
                cell.AddContent(2, item.PodcastName);
                cell.CloseElement();
            });
            RenderCell(builder, 177, cell =>
            {
                // A missing frequency is shown as a dash instead of an empty cell.
                if (item.PodcastFrequency.HasValue)
                {
                    cell.AddContent(0, item.PodcastFrequency);
                }
                else
                {
                    cell.AddMarkupContent(1, "<span>-</span>");
                }
            }, true);
            // The arrow direction follows the raw ReachPercentage, while the next cell shows the
            // formatted percentage text.
            RenderCell(builder, 183, Trend(item.FormattedReach, item.ReachPercentage), true);
            RenderCell(builder, 192, cell => cell.AddContent(0, item.FormattedReachPercentage), true);
            RenderCell(builder, 197, Trend(item.FormattedStreams, item.StreamsPercentage), true);
            RenderCell(builder, 206, cell => cell.AddContent(0, item.FormattedStreamsPercentage), true);
        };

        /// <summary>
        /// Wraps content in a TableData component using sequence through sequence+2, and skips +1
        /// when the cell is not right-aligned.
        /// </summary>
        private static void RenderCell(RenderTreeBuilder builder, int sequence, RenderFragment content, bool alignRight = false)
        {
            builder.OpenComponent<TableData>(sequence);
            if (alignRight)
            {
                builder.AddAttribute(sequence + 1, "Align", Align.Right);
            }
            builder.AddAttribute(sequence + 2, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a logo image inside a link with a fixed width of 89. The alt text is the name
        /// followed by " logotyp".
        /// </summary>
        private static RenderFragment LogoLink(string? href, string? name, string src) => builder =>
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", href);
            builder.OpenElement(2, "img");
            builder.AddAttribute(3, "title", name);
            builder.AddAttribute(4, "src", src);
            builder.AddAttribute(5, "alt", name + " logotyp");
            builder.AddAttribute(6, "width", "89");
            // If the image fails to load, the parent link is hidden. Clearing onerror first stops
            // the handler from firing again on the same image.
            builder.AddAttribute(7, "onerror", "this.onerror=null;this.parentNode.style.display='none';");
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Shows the formatted value followed by one arrow. The GreaterOrEquals test against zero
        /// picks ArrowUp, and otherwise ArrowDown is used.
        /// </summary>
        private static RenderFragment Trend(object? formattedValue, decimal percentage) => builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-end");
            builder.AddContent(2, formattedValue);
            if (percentage.GreaterOrEquals(0m))
            {
                builder.AddMarkupContent(3, ArrowUp);
            }
            else
            {
                builder.AddMarkupContent(4, ArrowDown);
            }
            builder.CloseElement();
        };

        /// <summary>
        /// Renders one PodChartCardPartial per card through a Loop. It uses sequence through
        /// sequence+4, with the last two inside the per-card fragment.
        /// </summary>
        private static void RenderChartLoop(RenderTreeBuilder builder, int sequence, IEnumerable<Models.ViewModels.ReachChartCard>? cards)
        {
            builder.OpenComponent<Loop<Models.ViewModels.ReachChartCard>>(sequence);
            builder.AddAttribute(sequence + 1, "Items", cards);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment<Models.ViewModels.ReachChartCard>)(card => cardBuilder =>
            {
                cardBuilder.OpenComponent<PodChartCardPartial>(sequence + 3);
                cardBuilder.AddAttribute(sequence + 4, "CardItem", card);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a NavLink with NavLinkMatch.All, so its active class applies only when the whole
        /// URL matches href. It uses sequence through sequence+4.
        /// </summary>
        private static void RenderNavLink(RenderTreeBuilder builder, int sequence, string href, string cssClass, string text)
        {
            builder.OpenComponent<NavLink>(sequence);
            builder.AddAttribute(sequence + 1, "href", href);
            builder.AddAttribute(sequence + 2, "Match", NavLinkMatch.All);
            builder.AddAttribute(sequence + 3, "class", cssClass);
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
        }
    }
}
