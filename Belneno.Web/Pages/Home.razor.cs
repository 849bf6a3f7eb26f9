/*
 * Renders the public landing page as a hand-built render tree. Fixed HTML for the header, intro,
 * about text and footer comes from string constants. Around it sit a login block that switches
 * between a sign-in form and a signed-in panel, and a row of top-five cards loaded from the home
 * service. OnInitialized subscribes to LocationChanged and Dispose unsubscribes;
 * OnInitializedAsync loads the cards, calls a JavaScript carousel renderer and checks for the
 * legacy cookie. Changes to the URL on the root or /b path reload the cards, and the query toggles
 * and card links navigate by rewriting the current URL.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Builders;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages;

[Authorize]
[AllowAnonymous]
[Layout(typeof(HomePageLayout))]
[Route(ROUTE)]
public class Home : PageComponent, IDisposable
{
    private const string ROUTE = "/";

    /// <summary>
    /// Raw HTML passed to AddMarkupContent as is, with no encoding, so any change here must stay
    /// well-formed markup.
    /// </summary>
    private const string HeaderLogoMarkup =
        "<div class=\"header--logo\"><div class=\"header--logo-main\"><a href=\"https://www.research.example\" target=\"_blank\"><img src=\"img/logotype/kantarmedia-logo-login.png\" alt=\"Jaltedex logotyp\"></a></div>\r\n" +
        "<div class=\"header--logo-product\"><a href=\"/start\"><img src=\"img/home/belneno-logotype.svg\" alt=\"Belneno logotyp\"></a></div></div>\r\n";

    /// <summary>
    /// The button's script scrolls to the element with id section-about-more, which only exists
    /// inside AboutMarkup, so that id must stay in step between the two constants.
    /// </summary>
    private const string IntroMarkup =
        "<div class=\"block-upper dark\"><div class=\"inner-block\"><div class=\"upper--content\"><div class=\"upper--content-text\"><h1>VÄLKOMMEN TILL NYA BELNENO</h1>\r\n" +
        "Belneno är en tjänst som tillhandahåller transparent, kontrollerad och aktuell fakta som bygger på data från Jaltedex. Tjänsten är för dig som vill följa trender, titta på konkurrenter eller bara ha koll på den svenska mediemarknaden, och fokus är på räckvidder, upplagor, webbstatistik, målgrupper och prisinformation.<br><br>\r\n" +
        "Belneno innehåller data, inklusive totalräckvidd för mer än 1500 medier. Medieplanering och säljmöten blir enklare och effektivare med tillgång till räckviddsanalys för hela varumärket samt möjlighet till målgruppskörningar och målgruppsprofiler för såväl print som digitala medier. Relevant, enkelt och tillgängligt.\r\n" +
        "</div>\r\n" +
        "<a href=\"javascript:document.getElementById('section-about-more').scrollIntoView();\" class=\"btn btn-white\">Mer om Belneno</a></div></div></div>\r\n";

    private const string ContactMarkup =
        "<div class=\"more--contact\"><div class=\"more--contact-text\">\r\n" +
        "Vill du ha mer information om Belneno?\r\n" +
        "</div>\r\n" +
        "<div class=\"more--contact-person\"><div class=\"contact--person-img\"><img src=\"img/home/contact-person.png\" alt=\"Anna Exempel\"></div>\r\n" +
        "<div class=\"contact--person-info\">\r\n" +
        "Anna Exempel<br>\r\n" +
        "Försäljning<br>\r\n" +
        "<a href=\"tel:+46 700000000\" class=\"theme-link-inv\">+46 700000000</a><br>\r\n" +
        "<a href=\"mailto:anna.exempel@research.example\" class=\"theme-link-inv\">anna.exempel@research.example</a></div></div></div>";

    /// <summary>
    /// Holds the empty element with id smallCarousel next to the about text; it is part of the
    /// static markup and is present on every render, whatever the loading state.
    /// </summary>
    private const string AboutMarkup =
        "<div class=\"block-carousel-reports inner-block padding\"><div class=\"section-carousel\"><div class=\"carousel--content\"><div id=\"smallCarousel\"></div></div></div>\r\n" +
        "<div class=\"section-reports\"><div class=\"section-about-more\" id=\"section-about-more\"><h2>Det här får du i Belneno</h2>\r\n" +
        "<p>I Belneno hittar du uppgifter om:</p>\r\n" +
        "<ul><li>räckvidd för valbara målgrupper för webb och print</li>\r\n" +
        "<li>webbplatsstatistik</li>\r\n" +
        "<li>upplaga</li>\r\n" +
        "<li>utgivningsdagar</li>\r\n" +
        "<li>aktuella annonspriser för digitala medier och print</li>\r\n" +
        "<li>materialspecifikationer</li></ul>\r\n" +
        "<h2>Jämför varumärken med kvalitetssäkrade mått</h2>\r\n" +
        "<p>I Belneno kan du jämföra flera plattformar med varandra och lägga grunden för affärsmässiga medieköp. Till din hjälp har du möjligheten att söka räckvidd baserat kön, ålder eller geografi. Både för digitala medier och print.</p>\r\n" +
        "<h2>Nyheter</h2>\r\n" +
        "<p>Förutom att tjänsten har en ny layout får du även mer data.</p>\r\n" +
        "<p>Du kan skapa målgrupper utifrån kön, ålder och region (eller dessa i kombination) och dessutom få information om mediets intresse, penningutlägg, kön och ålder i den målgrupp du valt.</p>\r\n" +
        "<p>Du kan även hitta topplistor som uppdateras varje lansering, uppdelat per medieslag.</p>\r\n" +
        "<h2>Poddindex nu i Belneno</h2>\r\n" +
        "<p>Poddindex är en teknisk mätning av poddtrafik som uppvisar medieräckvidd (unika enheter) och antal lyssningar (strömmar/nedladdningar) per podd varje vecka. Poddindex, som innehåller fakta om drygt 200 poddar är nu en del av Mediefacts.</p>\r\n" +
        "<h2>Hushållstäckning</h2>\r\n" +
        "<p>Med vår Hushållstäckning får du koll på hur upplagor för dagspress fördelar sig på geografiska områden, på A-regioner, kommuner och distrikt.</p>\r\n" +
        "<p>Hushållstäckningen visar andelen hushåll i ett område som nås av tidningen, du kan även följa trender och se hur hushållstäckningen utvecklats genom åren.</p>\r\n" +
        "<h2>Karttjänster</h2>\r\n" +
        "<p>Via en karta kan du se vilka medier (print och digitalt) som ges ut i olika A-regioner. Medierna presenteras med uppgifter som t.ex räckvidd, hushållstäckning, upplaga, kontaktuppgifter med med mera. Kartan är klickbar, och du kan enkelt välja A-region eller kommun som du vill titta närmare på. Du kan även söka efter en ort genom att använda sökfunktionen.</p></div></div></div>\r\n\r\n";

    private const string FooterContentMarkup =
        "<div class=\"main-footer--content\"><div class=\"footer--item\"><div class=\"footer--address\"><p>\r\n" +
        "Belneno<br>\r\n" +
        "Exempelgatan 1<br>\r\n" +
        "111 11 Stockholm\r\n" +
        "</p>\r\n" +
        "<p>\r\n" +
        "Jaltedex Zalnenia,<br>\r\n" +
        "111 22 Stockholm<br>\r\n" +
        "tel: <a href=\"tel:08-000 000 00\" class=\"theme-link-inv\">08-000 000 00</a><br>\r\n" +
        "mail: <a href=\"mailto:info@research.example\" class=\"theme-link-inv\">info@research.example</a></p></div></div>\r\n" +
        "<div class=\"footer--item\"><ul><li class=\"footer--item-main\"><a href=\"https://www.research.example/erbjudande\" class=\"theme-link-inv\" target=\"_blank\">Erbjudande</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/varumarke-kommunikation\" class=\"theme-link-inv\" target=\"_blank\">Varumärke och kommunikation</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/medarbetare-organisation-ledarskap\" class=\"theme-link-inv\" target=\"_blank\">Medarbetare, organisation & ledarskap</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/insiktsdriven-innovation\" class=\"theme-link-inv\" target=\"_blank\">Innovation</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/kundupplevelser-kundrelationer\" class=\"theme-link-inv\" target=\"_blank\">Kundupplevelser & Kundrelationer</a></li></ul></div>\r\n" +
        "<div class=\"footer--item\"><ul><li class=\"footer--item-main\"><a href=\"https://www.research.example/erbjudande\" class=\"theme-link-inv\" target=\"_blank\">Specialistkompetens</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/automotive\" class=\"theme-link-inv\" target=\"_blank\">Automotive</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/bank-finans\" class=\"theme-link-inv\" target=\"_blank\">Bank & finans</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/energi\" class=\"theme-link-inv\" target=\"_blank\">Energi</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/fmcg-retail\" class=\"theme-link-inv\" target=\"_blank\">FMCG & Retail</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/marknadsundersokningar-lakemedel-halsa\" class=\"theme-link-inv\" target=\"_blank\">Läkemedel & hälsa</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/media\" class=\"theme-link-inv\" target=\"_blank\">Media</a></li>\r\n" +
        "<li><a href=\"https://survey.example/erbjudande/mediebild\" class=\"theme-link-inv\" target=\"_blank\">Mediebild & Medieanalys</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/erbjudande/it-telekom-digitala-tjanster\" class=\"theme-link-inv\" target=\"_blank\">Digitalisering</a></li>\r\n" +
        "<li><a href=\"https://survey.example/erbjudande/datainsamling\" class=\"theme-link-inv\" target=\"_blank\">Datainsamling</a></li>\r\n" +
        "<li><a href=\"https://survey.example/erbjudande/b2b\" class=\"theme-link-inv\" target=\"_blank\">B2B</a></li>\r\n" +
        "<li><a href=\"https://www.research.example/mediaaudit\" class=\"theme-link-inv\" target=\"_blank\">Media Audit</a></li></ul></div>\r\n" +
        "<div class=\"footer--item\"><ul><li class=\"footer--item-main\"><a href=\"https://www.research.example/blogg\" class=\"theme-link-inv\" target=\"_blank\">Blogg</a></li></ul>\r\n" +
        "<ul class=\"mt-5\"><li class=\"footer--item-main\"><a href=\"https://www.research.example/events\" class=\"theme-link-inv\" target=\"_blank\">Evenemang</a></li>\r\n" +
        "<li class=\"footer--item-main\"><a href=\"https://www.research.example/integritet\" class=\"theme-link-inv\" target=\"_blank\">Integritet</a></li>\r\n" +
        "<li class=\"footer--item-main\"><a href=\"https://www.survey.example/undersokningsdeltagare\" class=\"theme-link-inv\" target=\"_blank\">För undersökningsdeltagare</a></li></ul></div></div>\r\n";

    /// <summary>
    /// Starts true so the first render, which happens while OnInitializedAsync is still awaiting
    /// data, shows skeleton cards instead of reading an empty model.
    /// </summary>
    private bool IsInitializing = true;

    /// <summary>
    /// Feeds the skeleton's IsVisible flag; LoadData and HandleValidSubmit set it around their
    /// awaits.
    /// </summary>
    private bool isLoading = false;
    /// <summary>
    /// Holds the last login failure message for RenderLoginFields; IsNullOrEmpty there treats both
    /// the initial null and the cleared empty string as no error.
    /// </summary>
    private string error = null!;

    private OverviewBodyRequest bodyRequest = new();
    /// <summary>
    /// Starts as an empty view model so RenderTopLists never reads null, and keeps its previous
    /// value when LoadData fails.
    /// </summary>
    private HomeVM model = new();
    /// <summary>
    /// Bound to the EditForm and the two InputText fields; the same instance is sent to
    /// AuthService.Login on submit.
    /// </summary>
    private LoginModel login = new();

    [Inject] private IJSRuntime Jsr { get; set; } = null!;
    [Inject] public IHomeService HomeService { get; set; } = null!;
    [Inject] public IUrlBuilder UrlBuilder { get; set; } = null!;
    [Inject] public IAuthService AuthService { get; set; } = null!;
    [Inject] public ICookieService CookieService { get; set; } = null!;

    /// <summary>
    /// False until the first cookie check, so the print-services button is hidden on the first
    /// render and appears only after OnInitializedAsync or OpenLegacyPrint finds the cookie.
    /// </summary>
    private bool legacyAuthCookieExists = false;

    /// <summary>
    /// Wired to onkeyup on both login inputs, so pressing either Enter key in a field submits;
    /// every other key is ignored.
    /// </summary>
    public async Task Enter(KeyboardEventArgs e)
    {
        if (e.Code == "Enter" || e.Code == "NumpadEnter")
        {
            await HandleValidSubmit();
        }
    }

    /// <summary>
    /// Checks the cookie again at click time, so the button stops working if the cookie has gone
    /// since the page loaded. The refreshed flag also controls whether the button is drawn on the
    /// next render.
    /// </summary>
    public async Task OpenLegacyPrint()
    {
        legacyAuthCookieExists = await CookieService.CookieExists(".TSAUTH");

        if (!legacyAuthCookieExists)
        {
            return;
        }

        await CookieService.OpenUrlInNewTab("https://print.example/Coverage/Index");
    }
    
    /// <summary>
    /// Shared by the EditForm's OnValidSubmit, the "Logga in" anchor and the Enter key handler.
    /// Clearing the error first hides a stale message while the new attempt runs. Any exception
    /// from Login ends up as text in the error alert instead of escaping the event handler.
    /// </summary>
    private async Task HandleValidSubmit()
    {
        isLoading = true;
        error = string.Empty;

        try
        {
            await AuthService.Login(login);

            // With no returnUrl in the query, the user lands on /start after login.
            var returnUrl = NavigationManager.QueryString("returnUrl") ?? "/start";

            if (!NavigationManager.ToAbsoluteUri(returnUrl).AbsoluteUri.StartsWith(NavigationManager.BaseUri, StringComparison.OrdinalIgnoreCase))
            {
                returnUrl = "/start";
            }

            NavigationManager.NavigateTo(returnUrl, false);
        }
        catch (Exception ex)
        {
            error = ex.Message;
        }

        // Runs on both success and failure, because the catch swallows the exception.
        isLoading = false;
    }

    protected override void OnInitialized()
    {
        // The page stays the same component instance when only its query string changes, so
        // initialization does not run again; this handler is how later URL changes reload data. It
        // must be removed in Dispose.
        NavigationManager.LocationChanged += LocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // Set again here so a skeleton is shown even if the flag was changed before this point.
        IsInitializing = true;

        bodyRequest = CreatePageBodyRequest();

        await LoadData();

        IsInitializing = false;

        // Called only after the data has loaded and the flag is cleared. The function is looked up
        // by name through JS interop, so renaming it on the script side makes this call throw.
        await Jsr.InvokeVoidAsync("RenderReactCarousel");

        legacyAuthCookieExists = await CookieService.CookieExists(".TSAUTH");
    }

    /// <summary>
    /// Ignores navigations to paths other than the root and /b. The first StateHasChanged redraws
    /// with the new URL before the await, and the second shows the reloaded model.
    /// </summary>
    private async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        if (!NavigationManager.PathEquals(new[] { ROUTE, "/b" }))
        {
            return;
        }

        StateHasChanged();

        await LoadData();

        StateHasChanged();
    }


    /// <summary>
    /// Rebuilds the query object from the current URL on every call, so the toggles and the card
    /// filters only take effect through navigation. A failure is reported through the layout's
    /// error list, and the old model stays on screen.
    /// </summary>
    private async Task LoadData()
    {
        isLoading = true;

        try
        {
            // Parses the current URL's query string into the query object that GetHomeBody
            // receives.
            var query = NavigationManager.QueryAsObject<TotalReachQuery>();

            model = await HomeService.GetHomeBody(query);
        }
        catch (Exception e)
        {
            await Layout.AddErrorMessage(exception: e);
        }

        isLoading = false;
    }

    private void RouteToQuerySelf(string key, string value)
    {
        // Navigates only when the value differs from the current one; for example,
        // SetReachDetailed while view=detailed is already in the URL does nothing.
        if (NavigationManager.GetQueryParamValue(key) != value) // if our value has changed
        {
            // Always moves to the /b path, keeping the other query parameters of the current URL
            // and setting only the given key.
            var uri = QueryBuilder.Begin(NavigationManager.Uri)
                .SetPath("/b")
                .UpsertQuery(key, value);

            // If we removed all queries on allerbästa/global path it will be set to "/b".
            // We can't route to that path as it is unavailable, so we route to root path ("/")
            if (new Uri(uri.ToUrl()).PathAndQuery == "/b")
            {
                NavigationManager.NavigateTo(ROUTE);
            }
            else
            {
                NavigationManager.NavigateTo(uri.ToUrl());
            }
        }
    }

    /// <summary>
    /// Builds a link to the /s list view filtered on the card's platform code, which is
    /// concatenated into the platform query parameter. When starting from the root or /b, it also
    /// sets the full size, detailed view, reach sort, weekly period and descending direction; each
    /// of the five conditions tests the same path, so they are added together or not at all.
    /// </summary>
    private void HandleTopListNavigation(string platformCode)
    {
        var url = UrlBuilder.Begin(NavigationManager.Uri)
            .SetPath("/s")
            .UpsertConcatQuery(BaseSideFilterSectionTypes.Platform.ToLoweredString(), platformCode)
            .UpsertQueryIf(NavigationManager.PathEquals(new[] { ROUTE, "/b" }), "size", "all")
            .UpsertQueryIf(NavigationManager.PathEquals(new[] { ROUTE, "/b" }), "view", "detailed")
            .UpsertQueryIf(NavigationManager.PathEquals(new[] { ROUTE, "/b" }), "sort", "räckvidd")
            .UpsertQueryIf(NavigationManager.PathEquals(new[] { ROUTE, "/b" }), "time", "weekly")
            .UpsertQueryIf(NavigationManager.PathEquals(new[] { ROUTE, "/b" }), "direction", SortDirections.Desc.ToString())
            .ToUrl();

        NavigationManager.NavigateTo(url);
    }

    /// <summary>
    /// Both flags are read from the URL each time they are used, so no component state can drift
    /// from the address bar.
    /// </summary>
    private bool IsReachDetailed => NavigationManager.GetQueryParamValueEquals("view", "detailed");
    private bool IsReachOrderDaily => NavigationManager.GetQueryParamValueEquals("time", "daily");

    /// <summary>
    /// Summed and weekly pass an empty string, while the two flags above test only for "detailed"
    /// and "daily", so any other value reads as summed or weekly.
    /// </summary>
    private void SetReachDetailed() => RouteToQuerySelf("view", "detailed");
    private void SetReachSummed() => RouteToQuerySelf("view", string.Empty);
    private void SetReachOrderWeek() => RouteToQuerySelf("time", string.Empty);
    private void SetReachOrderDay() => RouteToQuerySelf("time", "daily");

    /// <summary>
    /// Removes the handler added in OnInitialized so NavigationManager no longer calls back into a
    /// disposed page.
    /// </summary>
    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }

    /// <summary>
    /// Each section uses its own block of sequence numbers (0–15, 100s, 200s, 300s, 400s, 500s,
    /// 600). This keeps the numbers constant and unique among siblings, which Blazor's diffing
    /// relies on; new content inside a section must stay within that section's block.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderHeader(builder);
        builder.AddMarkupContent(100, "\r\n");
        builder.AddMarkupContent(101, IntroMarkup);
        RenderLoginBlock(builder);
        builder.AddMarkupContent(300, "\r\n");
        RenderTopLists(builder);
        builder.AddMarkupContent(400, "\r\n\r\n");
        builder.AddMarkupContent(401, AboutMarkup);
        RenderFooter(builder);
        builder.AddMarkupContent(600, "\r\n\r\n<div id=\"popupMain\"></div>");
    }

    /// <summary>
    /// The AuthorizeView swaps a single menu item: signed-in users get a link to /start, and
    /// anonymous users get a link that scrolls to the element with id login set in
    /// RenderLoginBlock.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "main-header");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "inner-block padding");
        builder.AddMarkupContent(4, HeaderLogoMarkup);
        builder.OpenElement(5, "nav");
        builder.AddAttribute(6, "class", "header--menu");
        builder.AddMarkupContent(7, "<button class=\"mobile--menu-toggle\" aria-label=\"Open menu\"></button>\r\n");
        builder.OpenElement(8, "ul");
        builder.AddAttribute(9, "class", "sidenav");
        builder.AddMarkupContent(10, "<li><a href=\"https://www.research.example/rapporter-undersokningar\" target=\"_blank\" class=\"theme-link-inv\">Rapporter & Undersökningar</a></li>\r\n");
        builder.OpenComponent<AuthorizeView>(11);
        builder.AddAttribute(12, "Authorized", (RenderFragment<AuthenticationState>)(authContext => menu =>
            menu.AddMarkupContent(13, "<li><a href=\"/start\" class=\"theme-link-inv\">Starta här</a></li>")));
        builder.AddAttribute(14, "NotAuthorized", (RenderFragment<AuthenticationState>)(authContext => menu =>
            menu.AddMarkupContent(15, "<li><a href=\"javascript:document.getElementById('login').scrollIntoView();\" class=\"theme-link-inv\">Logga in</a></li>")));
        builder.CloseComponent();
        // Four closes in reverse order: ul, nav, inner div, header.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The AuthorizeView chooses between RenderSignedIn and RenderLoginForm by authentication
    /// state. The contact markup sits beside that choice inside the same inner block.
    /// </summary>
    private void RenderLoginBlock(RenderTreeBuilder builder)
    {
        builder.OpenElement(200, "div");
        builder.AddAttribute(201, "class", "block-more");
        builder.AddAttribute(202, "id", "login");
        builder.OpenElement(203, "div");
        builder.AddAttribute(204, "class", "inner-block padding");
        builder.OpenElement(205, "div");
        builder.AddAttribute(206, "class", "more--login");
        builder.OpenComponent<AuthorizeView>(207);
        builder.AddAttribute(208, "Authorized", (RenderFragment<AuthenticationState>)RenderSignedIn);
        builder.AddAttribute(209, "NotAuthorized", (RenderFragment<AuthenticationState>)RenderLoginForm);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(210, "\r\n");
        builder.AddMarkupContent(211, ContactMarkup);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers restart at 0 because each fragment gets its own builder frame. Identity can
    /// be null, and then the null-conditional passes null as content.
    /// </summary>
    private RenderFragment RenderSignedIn(AuthenticationState authContext) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddMarkupContent(1, "Användarnamn: ");
        builder.AddContent(2, authContext.User.Identity?.Name);
        builder.AddContent(3, " | ");
        builder.AddMarkupContent(4, "<a href=\"/logout\" style=\"color: black;\">Logga ut &raquo;</a>");
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n\r\n<br>\r\n");
        builder.AddMarkupContent(6, "<a href=\"/start\" class=\"btn btn-black mr-2 mb-2\">Starta här</a>");
        RenderLegacyPrintLink(builder, 7);
        RenderExternalLinks(builder, 8);
    };

    /// <summary>
    /// The EditForm calls HandleValidSubmit only after its validation passes. ChildContent ignores
    /// the form context and always renders the same fields.
    /// </summary>
    private RenderFragment RenderLoginForm(AuthenticationState authContext) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "login--details");
        builder.OpenComponent<EditForm>(2);
        builder.AddAttribute(3, "Model", login);
        builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(formContext => RenderLoginFields));
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// The DataAnnotationsValidator enables attribute validation on the login model for the
    /// EditForm's submit. Each input is wrapped in its own region by RenderLoginInput, so one
    /// helper can serve both fields without sequence clashes.
    /// </summary>
    private void RenderLoginFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\r\n\r\n");
        RenderLoginInput(builder, 2, "Användarnamn", null, login.Username, value => login.Username = value, () => login.Username);
        builder.AddMarkupContent(3, "\r\n");
        RenderLoginInput(builder, 4, "Lösenord", "password", login.Password, value => login.Password = value, () => login.Password);
        builder.AddMarkupContent(5, "\r\n\r\n");

        builder.OpenElement(6, "a");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleValidSubmit));
        builder.AddAttribute(8, "class", "btn btn-black mr-2 mb-2");
        builder.AddContent(9, "Logga in");
        builder.CloseElement();

        RenderLegacyPrintLink(builder, 10);
        RenderExternalLinks(builder, 11);

        // The alert appears only after a failed login has set a message; the next attempt clears
        // it.
        if (!string.IsNullOrEmpty(error))
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "alert alert-danger mt-3 mb-0");
            builder.AddContent(14, error);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Value, ValueChanged and ValueExpression together make up InputText's two-way binding.
    /// ValueExpression also tells the edit context which model property the field validates.
    /// Opening a region lets the inner sequences restart at 0 for each call.
    /// </summary>
    private void RenderLoginInput(RenderTreeBuilder builder, int sequence, string placeholder, string? type,
        string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputText>(0);
        builder.AddAttribute(1, "class", "theme");
        builder.AddAttribute(2, "placeholder", placeholder);
        // Only the password field passes a type; a null type leaves the attribute off, and
        // skipping sequence 3 in that case is allowed.
        if (type != null)
        {
            builder.AddAttribute(3, "type", type);
        }
        builder.AddAttribute(4, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Enter));
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddAttribute(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders nothing unless the cookie was found at the last check. The href of "#" plus
    /// preventDefault stops the browser from navigating, so only the click handler runs.
    /// </summary>
    private void RenderLegacyPrintLink(RenderTreeBuilder builder, int sequence)
    {
        if (!legacyAuthCookieExists)
        {
            return;
        }

        builder.OpenRegion(sequence);
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", "#");
        builder.AddAttribute(2, "class", "btn btn-black mr-2 mb-2");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLegacyPrint));
        builder.AddEventPreventDefaultAttribute(4, "onclick", true);
        builder.AddMarkupContent(5, "Printtjänster");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Static because it reads no component state; the region isolates its sequence numbers
    /// wherever it is placed.
    /// </summary>
    private static void RenderExternalLinks(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.AddMarkupContent(0, "<a href=\"https://free.mediaservice.example\" target=\"_blank\" class=\"btn btn-black\">Poddindex</a>\r\n");
        builder.AddMarkupContent(1, "<a href=\"https://mediaservice.example/radio\" target=\"_blank\" class=\"btn btn-black\">Radio</a>");
        builder.CloseRegion();
    }

    /// <summary>
    /// Three states: four skeleton cards while initializing, a no-data message when the model has
    /// neither lists nor list items, and otherwise one card per list via Loop.
    /// </summary>
    private void RenderTopLists(RenderTreeBuilder builder)
    {
        builder.OpenElement(301, "div");
        builder.AddAttribute(302, "class", "block-toplist inner-block padding");
        builder.AddMarkupContent(303, "<h2>Topp 5</h2>\r\n");
        builder.OpenElement(304, "div");
        builder.AddAttribute(305, "class", "layout-box--small cols-4-fixed d-flex flex-wrap");

        if (IsInitializing)
        {
            // Rendering the same sequence numbers in a loop is allowed; the four identical
            // skeletons are diffed by position.
            for (var i = 0; i < 4; i++)
            {
                RenderSkeletonCard(builder);
            }
        }
        else if (!model.TopListModel.AnyTopLists && !model.TopListModel.AnyTopListItems)
        {
            builder.AddMarkupContent(306, "<span>Ingen data tillgänglig</span>");
        }
        else
        {
            builder.OpenComponent<Loop<TopListModel>>(307);
            builder.AddAttribute(308, "Items", model.TopListModel.Items);
            builder.AddAttribute(309, "ChildContent", (RenderFragment<TopListModel>)RenderTopListCard);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Skeleton visibility follows isLoading, which is true during the initial load; the cards are
    /// shown only while IsInitializing is set.
    /// </summary>
    private void RenderSkeletonCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(310);
        builder.AddAttribute(311, "Background", Background.None);
        builder.AddAttribute(312, "Style", "background-color: #F7F7F7");
        builder.AddAttribute(313, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<Skeleton>(0);
            card.AddAttribute(1, "IsVisible", isLoading);
            card.AddAttribute(2, "ChildContent", (RenderFragment)(skeleton =>
            {
                skeleton.OpenComponent<SkeletonParagraph>(0);
                skeleton.CloseComponent();
                skeleton.AddMarkupContent(1, "\r\n");
                skeleton.OpenComponent<SkeletonTitle>(2);
                skeleton.CloseComponent();
                skeleton.AddMarkupContent(3, "\r\n");
                skeleton.OpenComponent<SkeletonTitle>(4);
                skeleton.CloseComponent();
                skeleton.AddMarkupContent(5, "\r\n");
                skeleton.OpenComponent<SkeletonTitle>(6);
                skeleton.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Both the header link and the "Visa alla" link capture this card's platform code and go
    /// through HandleTopListNavigation, so they lead to the same filtered list.
    /// </summary>
    private RenderFragment RenderTopListCard(TopListModel list) => builder =>
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Background", Background.Dark);
        builder.AddAttribute(2, "Size", Size.Small);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(0);
            card.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(0, "a");
                header.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTopListNavigation(list.PlatformCode)));
                header.AddMarkupContent(2, "\r\nTopp 5<br>\r\n");
                header.AddContent(3, list.Title);
                header.CloseElement();
            }));
            card.CloseComponent();
            card.AddMarkupContent(2, "\r\n");

            card.OpenComponent<Loop<TopListItemModel>>(3);
            card.AddAttribute(4, "Items", list.TopListItems);
            card.AddAttribute(5, "ChildContent", (RenderFragment<TopListItemModel>)RenderTopListItem);
            card.CloseComponent();
            card.AddMarkupContent(6, "\r\n");

            card.OpenElement(7, "div");
            card.AddAttribute(8, "class", "read-more");
            card.OpenElement(9, "a");
            card.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTopListNavigation(list.PlatformCode)));
            card.AddContent(11, "Visa alla");
            card.CloseElement();
            card.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Static and state-free; each row links straight to the item's Href, with the title and
    /// subtitle on the left and the formatted reach on the right.
    /// </summary>
    private static RenderFragment RenderTopListItem(TopListItemModel item) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "small-list--row d-flex justify-content-between align-items-center");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "small-list--left");
        builder.OpenElement(4, "a");
        builder.AddAttribute(5, "href", item.Href);
        builder.AddContent(6, item.Title);
        builder.AddMarkupContent(7, "\r\n");
        builder.OpenElement(8, "span");
        builder.AddContent(9, item.SubTitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(10, "\r\n");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "small-list--right");
        builder.AddContent(13, item.FormattedReach);
        builder.CloseElement();

        builder.CloseElement();
    };

    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(500, "footer");
        builder.AddAttribute(501, "class", "main-footer");
        builder.OpenElement(502, "div");
        builder.AddAttribute(503, "class", "inner-block padding");
        builder.AddMarkupContent(504, FooterContentMarkup);
        builder.OpenElement(505, "div");
        builder.AddAttribute(506, "class", "main-footer--copyright");
        builder.AddMarkupContent(507, "\r\n© ");
        // The year comes from the local clock at each render, not from a fixed value.
        builder.AddContent(508, DateTime.Now.Year);
        builder.AddContent(509, " Jaltedex Media AB genom ");
        builder.AddMarkupContent(510, "<a href=\"https://mediaservice.example\" class=\"theme-link-inv\" target=\"_blank\">mediaservice.example</a>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
