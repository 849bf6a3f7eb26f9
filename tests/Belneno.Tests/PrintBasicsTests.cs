/*
 * Renders the print basics page with bUnit inside its overview layout and checks the markup and
 * the chart configs sent to loadChart. The expected values are either fixed texts or JSON fetched
 * through Http for the same medium and target group. Page navigates, renders and waits until data,
 * charts and table rows are present. The small helpers flatten table rows and JSON lists into
 * "name index" strings that can be compared directly. The chart helpers read every loadChart call
 * recorded so far in the test, so the order of renders matters. A test that opens a second page
 * first disposes the rendered components.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Belneno.Web.Pages.Print;
using Belneno.Web.Shared;
using Bunit;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Belneno.Tests;

public class PrintBasicsTests : ClientTest
{
    public PrintBasicsTests(StandIn api) : base(api)
    {
    }

    /// <summary>Renders the page in its layout and waits for the data, the charts and the tables' rows.</summary>
    private IRenderedComponent<OverviewLayout> Page(string url, int charts = 5)
    {
        // Navigating before rendering sets the location the page renders at, so each test chooses
        // its medium, platform and target group through this URL alone.
        Navigation.NavigateTo(url);
        // Basics is passed as the layout's Body, so the assertions can reach both the layout's
        // menu, breadcrumbs and aside and the page's own cards.
        var page = Render<OverviewLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<Basics>(0); b.CloseComponent(); })));
        // Retries until the schedule button's text is shown, at least `charts` loadChart calls are
        // recorded and each table outside .table-fixed has a body row. When no such table exists,
        // Assert.All passes.
        page.WaitForAssertion(() =>
        {
            Assert.Contains("Visa utgivningsplan", page.Markup);
            // Counts every loadChart call of the test so far, including those from a page rendered
            // earlier in the same test.
            Assert.True(JSInterop.Invocations.Count(i => i.Identifier == "loadChart") >= charts);
            Assert.All(page.FindAll("table:not(.table-fixed)"), t => Assert.NotEmpty(t.QuerySelectorAll("tbody tr")));
        });
        return page;
    }

    /// <summary>The element's texts, one space between each (cells and spans hold no spaces of their own).</summary>
    private static string Text(IElement e) =>
        string.Join(" ", e.Descendants<IText>().SelectMany(t => t.Text.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)));

    /// <summary>
    /// Keeps only the digits, so figures compare regardless of separators or units. For example,
    /// "12,3 %" gives "123", and a text with no digits gives "".
    /// </summary>
    private static string Digits(string text) => new(text.Where(char.IsDigit).ToArray());

    /// <summary>The configs sent to loadChart, in order, with the given chart type.</summary>
    private List<JsonNode> Charts(string type) => JSInterop.Invocations.Where(i => i.Identifier == "loadChart")
        .Select(i => JsonSerializer.SerializeToNode(i.Arguments[1])!).Where(c => (string?)c["Type"] == type).ToList();

    /// <summary>
    /// Reads the first dataset's values of a chart config. The cast to long fails on a value that
    /// is not a whole number.
    /// </summary>
    private static List<long> Data(JsonNode chart) => chart["Data"]!["Datasets"]![0]!["Data"]!.AsArray().Select(n => (long)n!).ToList();

    /// <summary>
    /// Takes the first large card whose text contains the title and returns each body row of its
    /// `table`-th table, flattened by Text into one single-spaced string.
    /// </summary>
    private static List<string> Rows(IRenderedComponent<OverviewLayout> page, string card, int table = 0) =>
        page.FindAll(".card--large").First(c => c.TextContent.Contains(card)).QuerySelectorAll("table")[table]
            .QuerySelectorAll("tbody tr").Select(Text).ToList();

    /// <summary>
    /// Builds the expected row for each item of a list in the basics JSON. For example, name
    /// "Resor" with index 112.5 gives "Resor 1125", since the index is reduced to its digits.
    /// </summary>
    private static List<string> Expected(JsonNode basics, string list) =>
        basics[list]!.AsArray().Select(i => $"{i!["name"]} {Digits(i["index"]!.ToString())}").ToList();

    /// <summary>
    /// Rebuilds the same form from a shown row. The leading words up to the first word starting
    /// with a digit form the name, and the picker chooses the index word counted from the end. For
    /// example, "Resor 24 118" with p[^1] gives "Resor 118". A name word that starts with a digit
    /// would end the name early.
    /// </summary>
    private static List<string> Shown(List<string> rows, Func<string[], string> index) =>
        rows.Select(r => r.Split(' ')).Select(p => $"{string.Join(" ", p.TakeWhile(w => !char.IsDigit(w[0])))} {index(p)}").ToList();

    [Fact]
    public async Task Basics_OfADailyAndAMagazine_ShowTheMediumsMenuChartsTablesFactsAndMap()
    {
        await SignIn();
        var page = Page("/basep/basefr/daily/morgonposten/basics");
        // The basics JSON for the same medium and platform supplies the expected reach and top-10
        // lists, so they are not hard-coded.
        var basics = (await Http.GetFromJsonAsync<JsonNode>("basics/print/morgonposten/daily"))!;

        // Two menu entries share the Dagspress label; the menu test shows both are marked active
        // on a daily's page.
        Assert.Equal(new[] { "Varumärke", "Totaldigital", "Desktop", "Mobil", "App", "Dagspress", "Dagspress" }, page.FindAll(".overview-nav a").Select(Text));
        Assert.Equal("Grundfakta", Text(page.Find(".overview-nav-btns a.active")));
        Assert.Equal(new[] { "Hem", "Dagspress" }, page.FindAll(".breadcrumbs li").Select(Text));
        // Without a target group the breadcrumb's home link ends in /s; the menu test checks that
        // it keeps the query when a group is chosen.
        Assert.EndsWith("/s", page.Find(".breadcrumbs li a").GetAttribute("href"));
        Assert.Contains("Morgonposten - kod: 200", page.Find(".breadcrumbs .info-data").TextContent);
        // Text joins the cells with single spaces, so the date range and the comment read as one
        // run. Ordinal keeps culture rules out of the match.
        Assert.Contains("2026-01-01 till 2026-12-31 Upplagan 2025 omfattar även e-tidningen.", Text(page.Find(".overview-content--main")), StringComparison.Ordinal);
        // A comment with no end date is shown from its start date.
        Assert.Contains("2026-01-01 till Upplagan räknas tills vidare per utgivningsdag.", Text(page.Find(".overview-content--main")), StringComparison.Ordinal);
        // The header shows the first reach entry's item2, compared by digits alone.
        Assert.Equal(Digits(basics["audit"]!["reach"]![0]!["item2"]!.ToString()), Digits(page.Find(".header--left .info-data").TextContent));
        // The two gender doughnuts and the age bar make three charts, as the chart-layer test sets
        // out.
        Assert.Equal(3, Charts("doughnut").Count + Charts("bar").Count);
        // Interest rows place the index second to last, while spending rows place it last.
        Assert.Equal(Expected(basics, "sesameInterests"), Shown(Rows(page, "Topp 10 Intressen"), p => p[^2]));
        Assert.Equal(Expected(basics, "sesameSpending"), Shown(Rows(page, "Topp 10 Penningutlägg"), p => p[^1]));
        Assert.Contains("Topp 10 Annonsörer", page.Markup);
        var aside = Text(page.Find(".overview-content--aside"));
        // Each fact is a label followed by its value as Text flattens the aside, so a missing,
        // reordered or misplaced value breaks the substring match.
        foreach (var fact in new[] { "Annonsbokning annons@morgonposten.example 08-555 100 00 105 17 Stockholm Nordmedia Annons",
            "Material material@morgonposten.example", "Upplaga 2025 52 800", "Hushållstäckning 2025 12,3 %", "Räckvidd (helår) 2026",
            "Utgivningskommun Stockholm stad", "Ingår i paket Storstadspaketet", "Medlem av Tidningsutgivarna Ja", "Målgrupp Läsare i Stockholmsregionen",
            "Utgivningsfrekvens 7 nr/vecka", "Utgivningsdagar Måndag–söndag", "Dagspress Storstadspress Morgontidningar", "Grundad år 1884",
            "Hemsida www.morgonposten.example", "Abonnemang" })
        {
            Assert.Contains(fact, aside);
        }
        // The test pins the package link's exact path, including its repeated package segment.
        Assert.EndsWith("/package/storstadspaketet/package/storstadspaketet/basics", page.Find("aside a.link-btn").GetAttribute("href"));
        Assert.Contains("mediaId=200", page.Find("aside .card--large-image img").GetAttribute("src"));
        // The map must match the API entry for entry. Each path id is "municipality-" plus the
        // region code, and its data-value is that entry's value. ToDictionary throws on a repeated
        // id or region code.
        var map = (await Http.GetFromJsonAsync<JsonArray>("Api/Map/MapSingleResult?mediaId=200"))!;
        var shownMap = page.FindAll("aside path[data-value]").ToDictionary(p => p.Id!, p => p.GetAttribute("data-value"));
        Assert.Equal(map.ToDictionary(m => $"municipality-{m!["regionCode"]}", m => (string?)m!["value"]), shownMap);

        // Disposes the daily's components so the magazine page is rendered on its own.
        await DisposeComponentsAsync();
        // The default five charts are already met by the daily's recorded calls, so this wait
        // rests on the heading and the table rows.
        page = Page("/basep/basefr/magazine/hem-och-tradgard/basics");
        Assert.Equal(new[] { "Hem", "Tidskrifter" }, page.FindAll(".breadcrumbs li").Select(Text));
        Assert.Contains("Räckvidden avser helår.", page.Find(".overview-content--main").TextContent);
        aside = Text(page.Find(".overview-content--aside"));
        Assert.Contains("Ämnesområde Inredning, trädgård och hem", aside);
        Assert.Contains("Medlem Sveriges Tidskrifter Ja", aside);
        Assert.Contains("Kategori Hem & Trädgård Inredning", aside);
        // A magazine's aside lists no publishing municipality.
        Assert.DoesNotContain("Utgivningskommun", aside);
    }

    [Fact]
    public async Task TargetGroup_InTheQuery_ShowsThatGroupsChartsAndTables()
    {
        await SignIn();
        // With a target group more charts are drawn, so the wait asks for eight loadChart calls.
        var page = Page("/basep/basefr/daily/morgonposten/basics?gender=g01&age=a02", charts: 8);
        // The API takes the filters as genders and ages, while the page URL uses gender and age.
        var basics = (await Http.GetFromJsonAsync<JsonNode>("basics/print/morgonposten/daily?genders=g01&ages=a02"))!;
        var genders = (await Http.GetFromJsonAsync<JsonNode>("charts/genderBar?friendlyMediaName=morgonposten&platform=daily&genders=g01&ages=a02"))!["dataPoints"]!.AsArray();
        var ages = (await Http.GetFromJsonAsync<JsonNode>("charts/questionBar?friendlyMediaName=morgonposten&platform=daily&genders=g01&ages=a02"))!["dataPoints"]!.AsArray();

        // TextContent joins the gender and age labels without a space.
        Assert.Equal("Kvinnor25-34", page.Find(".active-filter-targetgroup .active-filter").TextContent);
        var card = page.FindAll(".card--large").First(c => c.TextContent.Contains("Räckvidd utifrån vald målgruppspopulation"));
        // The card header shows the first data point's total reach. Each .quantity shows one
        // gender's reach in order, compared with the JSON text, so those reaches must be whole
        // numbers.
        Assert.Equal(Digits(genders[0]!["totalReach"]!.ToString()), Digits(card.QuerySelector(".info-data")!.TextContent));
        Assert.Equal(genders.Select(g => g!["reach"]!.ToString()), card.QuerySelectorAll(".quantity").Select(q => Digits(q.TextContent)));
        // The second bar chart is the target group's age chart. Only the chosen age's bar at index
        // 1 (the 25-34 shown above) carries the reach, and the others must sum to zero.
        var bars = Data(Charts("bar")[1]);
        Assert.Equal((long)ages.Single()!["reach"]!, bars[1]);
        Assert.Equal(0, bars.Sum() - bars[1]);
        // The filtered lists are read from the second table of each top-10 card.
        Assert.Equal(Expected(basics, "filteredSesameInterests"), Shown(Rows(page, "Topp 10 Intressen", 1), p => p[^2]));
        Assert.Equal(Expected(basics, "filteredSesameSpending"), Shown(Rows(page, "Topp 10 Penningutlägg", 1), p => p[^1]));
    }

    [Fact]
    public async Task PublishingDaysButton_OpensTheEditorialScheduleInTheModal()
    {
        await SignIn();
        var page = Page("/basep/basefr/daily/morgonposten/basics");

        // The button is found by its exact text, which Page has already waited for.
        page.FindAll("button").First(b => b.TextContent == "Visa utgivningsplan").Click();
        page.WaitForAssertion(() => Assert.Contains("Bokningsupplysningar", page.Markup));
        // showModal receives the modal's id as its first argument. Single fails if the modal was
        // shown more than once.
        var shown = JSInterop.Invocations.Single(i => i.Identifier == "showModal").Arguments[0];
        var modal = page.Find($".modal#{shown}");
        Assert.Equal(new[] { "Huvudtidningen 2026", "Bilagan Bostad 2026" }, modal.QuerySelectorAll("option").Select(o => o.TextContent));
        // The modal's rows arrive after its data loads, so they are awaited; each row is its cells
        // joined by single spaces.
        page.WaitForAssertion(() => Assert.Equal(new[] { "Bokning Annonser bokas hos Nordmedia Annons senast kl. 12 tre vardagar före införande.", "Helsida Mån–Fre 2 3 4", "Helsida Lör–Sön 3 5 6" },
            page.Find($".modal#{shown}").QuerySelectorAll("tbody tr").Select(Text)));

        // Choosing another schedule in the modal's select replaces its rows, so the new count of
        // four is awaited before the rows are read.
        page.Find($".modal#{shown} select").Change("2002");
        page.WaitForAssertion(() => Assert.Equal(4, page.Find($".modal#{shown}").QuerySelectorAll("tbody tr").Length));
        var rows = page.Find($".modal#{shown}").QuerySelectorAll("tbody tr").Select(Text).ToList();
        Assert.Contains("Uppslag Lör 7 10 12", rows);
        // Issue rows read as number, then the dates, then the season name.
        Assert.Contains("1 2026-03-14 2026-03-07 2026-03-04 2026-03-02 Vår", rows);
        Assert.Contains("2 2026-09-12 2026-09-05 2026-09-02 2026-08-31 Höst", rows);
    }

    [Fact]
    public async Task UnknownMedium_ShowsNoMenuNorFigures_AndAMediumWithoutReachNoGenderSplit()
    {
        await SignIn();
        // An unknown medium draws no chart, so the wait asks for zero calls and rests on the
        // heading.
        var page = Page("/basep/basefr/daily/finns-inte/basics", charts: 0);

        Settle(page);
        // No menu links and no .card-light directly under the body wrapper; the last test treats
        // such a card as the trace of a failed load.
        Assert.Empty(page.FindAll(".overview-nav a, #overview-body-wrapper > .card-light"));
        Assert.DoesNotContain("Topp 10", page.Markup);

        await DisposeComponentsAsync();
        // A medium reached through a brand base still shows its name and code and adds no error
        // card.
        page = Page("/brand/morgonposten/daily/morgonposten-sondag/basics", charts: 0);
        Settle(page);
        Assert.Contains("Morgonposten - kod: 206", page.Markup);
        Assert.Empty(page.FindAll("#overview-body-wrapper > .card-light"));
    }

    [Fact]
    public async Task ChartLayer_SendsEachChartsKindLabelsFiguresAndAxesToLoadChart()
    {
        await SignIn();
        var page = Page("/basep/basefr/daily/morgonposten/basics");

        // The advertisers chart is the only horizontal bar. It has ten labels, led by the first
        // advertiser, must not contain the excluded name, and its values run from high to low.
        var advertisers = Charts("horizontalBar").Single();
        Assert.Equal(10, advertisers["Data"]!["Labels"]!.AsArray().Count);
        Assert.Equal("Livsmedelskedjan", (string?)advertisers["Data"]!["Labels"]![0]);
        Assert.DoesNotContain("Bokhandeln", advertisers["Data"]!["Labels"]!.ToJsonString());
        Assert.Equal(Data(advertisers).OrderByDescending(v => v), Data(advertisers));

        // The subscription line has one label per year and four datasets. The first dataset is the
        // fully paid subscriptions.
        var subscriptions = Charts("line").Single();
        Assert.Equal(new[] { "2022", "2023", "2024", "2025" }, subscriptions["Data"]!["Labels"]!.AsArray().Select(l => (string?)l));
        Assert.Equal("Abonnemang fullt betalda", (string?)subscriptions["Data"]!["Datasets"]![0]!["Label"]);
        Assert.Equal(new long[] { 45200, 43900, 42600, 41200 }, Data(subscriptions));
        Assert.Equal(4, subscriptions["Data"]!["Datasets"]!.AsArray().Count);

        var ages = Charts("bar").Single();
        Assert.Equal(new[] { "15-24", "25-34", "35-44", "45-64", "65-74", "75-" }, ages["Data"]!["Labels"]!.AsArray().Select(l => (string?)l));
        // The age bar's y axis is capped at 100, and its six shares must add up to between 98 and
        // 106.
        Assert.Equal(100, (int)ages["Options"]!["Scales"]!["YAxes"]![0]!["ticks"]!["Max"]!);
        Assert.InRange(Data(ages).Sum(), 98, 106);

        // Each doughnut leads with its own gender's share; the two rescaled reaches add up to the total.
        var doughnuts = Charts("doughnut");
        // The first doughnut's values reversed equal the second's, for example [62, 38] and [38,
        // 62].
        Assert.Equal(Data(doughnuts[0]), Enumerable.Reverse(Data(doughnuts[1])));
        Assert.Equal(70, (int)doughnuts[0]["Options"]!["CutoutPercentage"]!);
        var total = long.Parse(Digits(page.Find(".header--left .info-data").TextContent));
        var quantities = page.FindAll(".quantity").Select(q => long.Parse(Digits(q.TextContent))).ToList();
        // The header total may exceed the two shown quantities by at most one. For example, a
        // total of 52 801 with 26 400 + 26 400 passes.
        Assert.InRange(total - quantities.Sum(), 0, 1);
    }

    [Fact]
    public async Task Menu_UnderABrandBase_LinksThePlatformsAndTabsAndKeepsTheTargetGroup()
    {
        await SignIn();
        var page = Page("/brand/morgonposten/daily/morgonposten/basics?gender=g02");

        // new Uri needs absolute hrefs; PathAndQuery then drops scheme and host so only path and
        // query are compared.
        var links = page.FindAll(".overview-nav a, .overview-nav-btns a").Select(a => new Uri(a.GetAttribute("href")!).PathAndQuery).ToList();
        Assert.Contains("/brand/morgonposten/total-digital/morgonposten/basics?gender=g02", links);
        Assert.Contains("/brand/morgonposten/daily/morgonposten-sondag/basics?gender=g02", links);
        Assert.Contains("/brand/morgonposten/daily/morgonposten/circulation?gender=g02", links);
        // Fourteen links in all across the platform menu and the tab buttons.
        Assert.Equal(14, links.Count);
        Assert.Equal("/s?gender=g02", new Uri(page.Find(".breadcrumbs li a").GetAttribute("href")!).PathAndQuery);
        Assert.Equal("Män", page.Find(".active-filter-targetgroup .active-filter").TextContent);
        // Both entries labelled Dagspress are active on a daily medium's page.
        Assert.Equal(new[] { "Dagspress", "Dagspress" }, page.FindAll(".overview-nav a.active").Select(Text));
    }

    [Fact]
    public async Task Navigating_ToAnotherPrintMedium_ReloadsThePage_OtherPathsKeepIt()
    {
        await SignIn();
        var page = Page("/basep/basefr/daily/morgonposten/basics");

        // Moving to another print medium updates the rendered page in place; the wait looks for a
        // fact of the magazine in the aside.
        Navigation.NavigateTo("/basep/basefr/magazine/hem-och-tradgard/basics");
        page.WaitForAssertion(() => Assert.Contains("Villa- och fritidshusägare", page.Find(".overview-content--aside").TextContent));
        // A reload there would fail (no print facts) and add an error message.
        Navigation.NavigateTo("/basep/basefr/desktop/morgonposten/basics");
        // Nothing new should appear, so a fixed delay lets any reload happen before checking that
        // the page stayed as it was.
        await Task.Delay(500);
        Assert.Empty(page.FindAll("#overview-body-wrapper > .card-light"));
        Assert.Contains("Villa- och fritidshusägare", page.Find(".overview-content--aside").TextContent);
    }
}
