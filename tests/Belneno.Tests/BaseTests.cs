/*
 * Renders the web app's Blazor pages with bUnit and checks that each page shows what the API
 * returns for the same medium and platform. Each test signs in, fetches the expected JSON through
 * the inherited Http client, opens a route inside the overview layout, and waits for the markup to
 * settle before asserting. The helpers reduce both the rendered DOM and the JSON to lists of
 * strings or digit runs, so the two sides can be compared directly. When a test opens several
 * pages, it disposes the rendered components first, so the finders see only the newest page.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Belneno.Web.Pages;
using Belneno.Web.Pages.Base;
using Belneno.Web.Shared;
using Bunit;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Belneno.Tests;

public class BaseTests : ClientTest
{
    /// <summary>
    /// The StandIn instance is handed to ClientTest unchanged; this class keeps no state of its
    /// own.
    /// </summary>
    public BaseTests(StandIn api) : base(api)
    {
    }

    /// <summary>Goes to the address and renders the page inside the overview layout, as the app does.</summary>
    private IRenderedComponent<OverviewLayout> Open<TPage>(string url) where TPage : IComponent
    {
        // Navigation comes before rendering, so whatever the layout and page read from the current
        // URI is already set on their first render.
        Navigation.NavigateTo(url);
        // The page is built as a child of the layout's Body fragment, so the returned handle is
        // the layout and finders search layout and page together.
        return Render<OverviewLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<TPage>(0); b.CloseComponent(); })));
    }

    /// <summary>
    /// Returns the parsed JSON tree of a GET on the relative path; callers index it by the API's
    /// camel-case names such as kpIs and auditTable.
    /// </summary>
    private async Task<JsonNode> Api(string path) => (await Http.GetFromJsonAsync<JsonNode>(path))!;

    /// <summary>
    /// Keeps only digit characters, so numbers compare regardless of spaces or units; for example,
    /// "3 580 000" becomes "3580000".
    /// </summary>
    private static string Digits(string text) => new(text.Where(char.IsDigit).ToArray());

    /// <summary>
    /// Returns the trimmed text of every element that matches the CSS selector, in document order.
    /// </summary>
    private static List<string> Texts(IRenderedComponent<OverviewLayout> page, string selector) =>
        page.FindAll(selector).Select(e => e.TextContent.Trim()).ToList();

    /// <summary>The first cell of each body row in the tables under the card whose header holds the title.</summary>
    private static List<string> Rows(IRenderedComponent<OverviewLayout> page, string title) =>
        page.FindAll(".card--large").Where(c => c.QuerySelector(".card--large-header")?.TextContent.Contains(title) == true)
            .SelectMany(c => c.QuerySelectorAll("tbody tr td:first-child")).Select(td => td.TextContent.Trim()).ToList();

    /// <summary>
    /// Reads one string field from each element of a JSON array, using "name" unless another field
    /// is given.
    /// </summary>
    private static List<string> Names(JsonNode list, string field = "name") => list.AsArray().Select(x => (string)x![field]!).ToList();

    [Fact]
    public async Task Basics_ShowTotalReachKpisAuditOverviewChartsInterestsSpendingAndAside()
    {
        await SignIn();
        var expected = await Api("basics/morgonposten/brand");
        var page = Open<Basics>("/basep/basefr/brand/morgonposten/basics");
        // No assertion runs until the spending card has rows, so the page's asynchronous loads
        // have produced content.
        page.WaitForAssertion(() => Assert.NotEmpty(Rows(page, "Topp 10 Penningutlägg")));

        Assert.Contains("Morgonposten i siffror", page.Markup);
        // Only the digits of the first KPI are compared with the bold row's text before
        // "Jaltedex", so number formatting does not matter.
        Assert.Equal(Digits($"{expected["kpIs"]![0]!["value"]}"), Digits(page.Find(".card--large-row.font-bold").TextContent.Split("Jaltedex")[0]));
        Assert.Contains("Räckvidd Morgonposten", Rows(page, "i siffror"));
        Assert.Contains("Räckvidd Morgonposten (desktop+mobil)", Rows(page, "i siffror"));

        // The overview: one row per medium of the brand, linked to its basics page unless it has no figures.
        var audit = expected["auditTable"]!["auditRows"]!.AsArray();
        // Each expected row becomes its media name followed by each cell's text, joined with "|",
        // and is matched against the td texts of the card whose text starts with "Översikt".
        Assert.Equal(audit.Select(r => string.Join("|", r!["auditCells"]!.AsArray().Select(c => (string)c!["text"]!).Prepend((string)r["mediaName"]!))),
            page.FindAll(".card--large").First(c => c.TextContent.StartsWith("Översikt")).QuerySelectorAll("tbody tr").Select(tr => string.Join("|", tr.Children.Select(td => td.TextContent))));
        // OfType drops rows whose clickUrl is null, so only linked rows must render an href, and
        // in the same order.
        Assert.Equal(audit.Select(r => (string?)r!["clickUrl"]).OfType<string>(), page.FindAll("tbody a.link-btn").Select(a => a.GetAttribute("href")));

        // Gender doughnuts and the age bars go to the chart script.
        var charts = JSInterop.Invocations.Where(i => i.Identifier == "loadChart").Select(i => JsonSerializer.Serialize(i.Arguments[1])).ToList();
        Assert.Equal(3, charts.Count);
        // The second argument of each chart call is serialized to text, so one call must carry
        // both the age labels 15-24 and 75-.
        Assert.Contains(charts, c => c.Contains("15-24") && c.Contains("75-"));

        Assert.Equal(Names(expected["sesameInterests"]!), Rows(page, "Topp 10 Intressen"));
        Assert.Equal(Names(expected["sesameSpending"]!), Rows(page, "Topp 10 Penningutlägg"));
        // The aside labels must match this list exactly, in this order.
        Assert.Equal(new[] { "Ägs av", "Är en del av", "Hemsida", "Postadress", "Besöksadress", "Telefon växel", "E-post", "Standard" }, Texts(page, "aside .label"));
        Assert.Equal("basep/basefr/owner/nordmedia/basics", page.Find("aside a[href*=owner]").GetAttribute("href"));

        // Dag gives the digital rows their day reach.
        var daily = await Api("basics/morgonposten/brand?time=daily");
        page.FindAll("button").First(b => b.TextContent == "Dag").Click();
        // The row matched is a "(desktop+mobil)" row whose second cell's digits equal the third
        // KPI of the daily response.
        page.WaitForAssertion(() => Assert.Contains(page.FindAll("tr"), tr => tr.TextContent.Contains("(desktop+mobil)")
            && Digits(tr.Children[1].TextContent) == $"{daily["kpIs"]![2]!["value"]}"));

        // The other bases show their own figures and media; a total digital site has no aside.
        foreach (var (platform, name) in new[] { ("owner", "nordmedia"), ("package", "storstadspaketet"), ("media-house", "nordmedia-mediehus"), ("total-digital", "morgonposten") })
        {
            // Disposing here keeps the previous page's markup out of this iteration's finders.
            await DisposeComponentsAsync();
            var other = await Api($"basics/{name}/{platform}");
            page = Open<Basics>($"/basep/basefr/{platform}/{name}/basics");
            page.WaitForAssertion(() => Assert.Contains($"{other["mediaName"]} i siffror", page.Markup));
            Assert.Equal(Names(other["auditTable"]!["auditRows"]!, "mediaName"), Rows(page, "Översikt"));
            // A total-digital base must have no aside labels, and every other base must have at
            // least one.
            Assert.Equal(platform == "total-digital", !page.FindAll("aside .label").Any());
        }
    }

    [Fact]
    public async Task BrandAdvertisingReachAndTechnicalTabs_ShowThatBrandsData()
    {
        await SignIn();
        // The format list comes from the first price list the brand's price data names.
        var list = (await Api("prices/morgonposten/brand"))["priceLists"]![0]!["id"];
        var formats = Names((await Api($"Advertising/Print/Prices/{list}"))["mediaFormats"]!, "shortName");
        var page = Open<Belneno.Web.Pages.Base.Advertising>("/basep/basefr/brand/morgonposten/advertising");
        // Both lists are sorted before comparing, so the table's row order does not matter.
        page.WaitForAssertion(() => Assert.Equal(formats.Order(), page.FindAll("tbody tr td:first-child").Select(td => td.TextContent.Trim()).Order()));

        await DisposeComponentsAsync();
        var technical = await Api("technicals/morgonposten/brand");
        page = Open<Technical>("/basep/basefr/brand/morgonposten/technical-facts");
        // Only the first delivery type's email and the first file type's name are checked, and
        // only for presence in the markup.
        page.WaitForAssertion(() => Assert.Contains((string)technical["mediaDeliveryTypes"]![0]!["email"]!, page.Markup));
        Assert.Contains((string)technical["mediaFileTypes"]![0]!["fileType"]!["name"]!, page.Markup);

        // The brand's total digital site and a package, also opened from the start page: one row per
        // survey, and a package gets the print partial.
        foreach (var (url, friendly, platform) in new[] { ("/brand/morgonposten/total-digital/morgonposten/reach", "morgonposten", "total-digital"),
                     ("/package/storstadspaketet/package/storstadspaketet/reach", "storstadspaketet", "package"),
                     ("/basep/basefr/package/storstadspaketet/reach", "storstadspaketet", "package") })
        {
            await DisposeComponentsAsync();
            // Unlike the advertising check, the surveys must appear as first-column cells in
            // exactly the API's order.
            var surveys = Names((await Api($"reachs/{friendly}/{platform}"))["reachItems"]!, "surveyName");
            page = Open<Reach>(url);
            page.WaitForAssertion(() => Assert.Equal(surveys, page.FindAll("tbody tr td:first-child").Select(td => td.TextContent.Trim())));
            // Each route must render the print reach partial exactly when its platform is a
            // package.
            Assert.Equal(platform == "package", page.HasComponent<PrintReachPartial>());
        }
    }

    [Fact]
    public async Task Grid_ShowsTheTilesOfABrandsMediaOnAPlatform_ATileOpensTheMedium_AndASingleMediumOpensAtOnce()
    {
        await SignIn();
        var tiles = (await Api("grids/morgonposten/brand/daily"))!.AsArray();
        var page = Open<Grid>("/brand/morgonposten/daily-grid/morgonposten/basics");
        // Tile titles are taken from links without an image, after "Dagspress" is removed from
        // their text.
        page.WaitForAssertion(() => Assert.Equal(Names(tiles, "title"), page.FindAll(".grid-item a:not(:has(img))")
            .Select(a => a.TextContent.Replace("Dagspress", "").Trim())));
        // A medium without figures is not reported and has no link.
        Assert.Equal(tiles.Where(t => (bool)t!["noReport"]!).Select(t => (string)t!["title"]!), page.FindAll(".grid-item-disabled a:not(:has(img))").Select(a => a.TextContent.Replace("Dagspress", "").Trim()));
        // Every link in a disabled tile must have an empty or missing href.
        Assert.All(page.FindAll(".grid-item-disabled a"), a => Assert.True(string.IsNullOrEmpty(a.GetAttribute("href"))));
        Assert.Contains("Redovisas ej", page.Find(".grid-item-disabled").TextContent);

        var href = page.Find(".grid-item:not(.grid-item-disabled) a").GetAttribute("href")!;
        // The href is absolute, so its path is compared with the first tile's url; the first tile
        // must therefore be an enabled one.
        Assert.Equal("/" + tiles[0]!["url"], new Uri(href).AbsolutePath);
        await DisposeComponentsAsync();
        // The print basics page is opened at the tile link's path and query, as a click would.
        var medium = Open<Belneno.Web.Pages.Print.Basics>(new Uri(href).PathAndQuery);
        medium.WaitForAssertion(() => Assert.Contains("Morgonposten - kod: 200", medium.Markup));

        // Dagens Affärer has one daily: the grid opens it at once.
        await DisposeComponentsAsync();
        page = Open<Grid>("/brand/dagens-affarer/daily-grid/dagens-affarer/basics");
        // The test waits on the last navigation rather than the markup, because the grid itself
        // redirects.
        page.WaitForState(() => LastNavigation.EndsWith("/brand/dagens-affarer/daily/dagens-affarer/basics"));

        // A package has no daily of its own name: the grid's header and tabs are the package's.
        await DisposeComponentsAsync();
        page = Open<Grid>("/package/storstadspaketet/daily-grid/storstadspaketet/basics");
        page.WaitForAssertion(() => Assert.Contains("Storstadspaketet - kod: 600", page.Markup));
        Assert.Contains("Grundfakta", page.Markup);
    }

    [Fact]
    public async Task Infographics_EachViewSwitchedOn_ShowsItsTablesOrChartsForEveryMediumOfTheBase()
    {
        await SignIn();
        var media = Names(await Api("infographics/storstadspaketet/package"));
        // More than one medium is required, so each view check covers several media.
        Assert.True(media.Count > 1);
        var page = Open<Infographics>("/package/storstadspaketet/infographics/storstadspaketet/basics");
        page.WaitForAssertion(() => Assert.Equal(new[] { "Intressen", "Penningutlägg", "Räckvidd", "Upplaga", "Hushållstäckning" }, Texts(page, ".sidebar-sub--check label")));

        var views = new (string Label, Func<string, string> Shown)[]
        {
            ("Intressen", name => $"Topp 10 Intressen - {name}"),
            ("Penningutlägg", name => $"Topp 10 Penningutlägg - {name}"),
            ("Räckvidd", name => $"Jaltedex Konsument 2026:2 - Tertial - {name.Replace(' ', '-')}"),
            ("Upplaga", name => $"- {name}"),
            ("Hushållstäckning", name => $"{name} 3 580 000"),
        };
        // A change that lands while the view renders again is lost with its handler: try again.
        void Toggle(string label) => page.WaitForAssertion(() => page.FindAll(".sidebar-sub--check").First(d => d.TextContent.Trim() == label).QuerySelector("input")!.Change(true));
        // Headers and table rows are flattened into single lines, with cells joined by spaces and
        // whitespace runs collapsed.
        List<string> Lines() => page.FindAll(".overview-content .card--large-header, .overview-content tbody tr")
            .Select(e => System.Text.RegularExpressions.Regex.Replace(e.TagName == "TR" ? string.Join(" ", e.Children.Select(td => td.TextContent)) : e.TextContent, @"\s+", " ").Trim()).ToList();
        foreach (var (label, shown) in views)
        {
            Toggle(label);
            // For every medium, some line must end with the view's text or contain it followed by
            // a space, so one name cannot match inside a longer one.
            page.WaitForAssertion(() => Assert.All(media, name => Assert.Contains(Lines(), l => l.EndsWith(shown(name)) || l.Contains(shown(name) + " "))));
            // Switched off, the view goes away.
            Toggle(label);
            // The same match is used in reverse, so no line for any medium may remain once the
            // view is off.
            page.WaitForAssertion(() => Assert.DoesNotContain(Lines(), l => media.Any(name => l.EndsWith(shown(name)) || l.Contains(shown(name) + " "))));
        }

        // A name with "&" goes whole into the chart queries: Hem & Trädgård gets its reach and circulation.
        await DisposeComponentsAsync();
        page = Open<Infographics>("/package/livsstilspaketet/infographics/livsstilspaketet/basics");
        // The range 2..4 selects only the Räckvidd and Upplaga views.
        foreach (var (label, shown) in views[2..4])
        {
            Toggle(label);
            page.WaitForAssertion(() => Assert.Contains(Lines(), l => l.Contains(shown("Hem & Trädgård"))));
        }
    }

    [Fact]
    public async Task Basics_WithATargetGroup_AddTheGroupsColumnsAndChartCard_AndAnUnknownBaseShowsNoCards()
    {
        await SignIn();
        var page = Open<Basics>("/basep/basefr/brand/morgonposten/basics?gender=g01&age=a02");
        page.WaitForAssertion(() => Assert.NotEmpty(Rows(page, "Topp 10 Penningutlägg")));
        // The page URL uses gender and age, while the expected data is requested with genders and
        // ages.
        var expected = await Api("basics/morgonposten/brand?genders=g01&ages=a02");
        Assert.Contains("Räckvidd utifrån vald målgruppspopulation", page.Markup);
        Assert.Equal(2, page.FindAll(".cols-2-header").Count(h => h.TextContent.Contains("Vald målgrupp")));
        // The filtered interests must follow the base interests in the same card, in that order.
        Assert.Equal(Names(expected["sesameInterests"]!).Concat(Names(expected["filteredSesameInterests"]!)), Rows(page, "Topp 10 Intressen"));
        // The chart call count is compared with the three of the plain page test.
        Assert.Equal(6, JSInterop.Invocations.Count(i => i.Identifier == "loadChart"));

        await DisposeComponentsAsync();
        page = Open<Basics>("/basep/basefr/brand/okand/basics");
        // Nothing to show: the page renders its empty model, every card hidden.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".overview-content--main")));
        // The main and aside containers exist but must contain no child elements at all.
        Assert.Empty(page.FindAll(".overview-content--main *, .overview-content--aside *"));
    }
}
