/*
 * Renders each print tab page inside the overview layout with bUnit and checks its tables, charts
 * and maps against fixed texts or JSON fetched through Http. Open signs in, disposes what an
 * earlier Open rendered, navigates and waits until the tab has loaded and shows no error line.
 * Rows then waits for table rows, which Virtualize adds in a later render. Charts reads loadChart
 * calls across the whole test, so a second page in one test skips the first page's calls. Tab
 * retries toolbar clicks that can be lost while the page re-renders.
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

public class PrintTabsTests : ClientTest
{
    public PrintTabsTests(StandIn api) : base(api)
    {
    }

    /// <summary>
    /// Signs in and renders the tab inside the overview layout at the path, once its loading card is
    /// gone, and checks that the layout lists no error.
    /// </summary>
    private async Task<IRenderedComponent<OverviewLayout>> Open<TPage>(string path) where TPage : IComponent
    {
        await SignIn();
        // Disposing before rendering removes a tab opened earlier in the same test, so FindAll
        // sees only the new page.
        await DisposeComponentsAsync();
        Navigation.NavigateTo(path);
        var page = Render<OverviewLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<TPage>(0); b.CloseComponent(); })));
        // Loaded means the body has content or a text button, such as a folded reach, and no
        // .loading element. Up to twenty seconds are allowed.
        page.WaitForAssertion(() =>
        {
            Assert.NotEmpty(page.FindAll("#overview-body-wrapper .overview-content, #overview-body-wrapper button.text-btn"));
            Assert.Empty(page.FindAll("#overview-body-wrapper .loading"));
        }, TimeSpan.FromSeconds(20));
        // The layout lists a failed load as "(time) - message".
        Assert.DoesNotMatch(@"\(\d[^)]*\) - ", page.Find("#overview-body-wrapper").TextContent);
        return page;
    }

    /// <summary>
    /// The cells' text of each body row of the tables whose header holds the column, once there are
    /// some: the rows come with Virtualize's second render.
    /// </summary>
    private static List<string[]> Rows(IRenderedComponent<OverviewLayout> page, string column)
    {
        // rows is assigned inside the retried assertion, so the list returned is the one from the
        // passing attempt.
        List<string[]> rows = [];
        page.WaitForAssertion(() => Assert.NotEmpty(rows = page.FindAll("table")
            .Where(t => t.QuerySelectorAll("thead th").Any(th => th.TextContent.Trim() == column))
            .SelectMany(t => t.QuerySelectorAll("tbody tr"))
            .Select(tr => tr.QuerySelectorAll("td").Select(td => td.TextContent.Replace('\u00a0', ' ').Trim()).ToArray()).ToList()));
        return rows;
    }

    /// <summary>The config of each chart drawn so far, as JSON.</summary>
    private List<JsonNode> Charts(int skip = 0) => JSInterop.Invocations.Where(i => i.Identifier == "loadChart").Skip(skip)
        .Select(i => JsonNode.Parse(JsonSerializer.Serialize(i.Arguments[1]))!).ToList();

    /// <summary>
    /// Each array element as text, so labels and numbers compare as strings.
    /// </summary>
    private static string[] Texts(JsonNode? array) => array!.AsArray().Select(n => n!.ToString()).ToArray();

    [Fact]
    public async Task Circulation_DailyAndMagazine_ShowYearBars_SubscriptionPie_AndTheirOwnTable()
    {
        var daily = await Open<Circulation>("/basep/basefr/daily/morgonposten/circulation");
        // The daily draws two charts: year bars and the subscription pie.
        daily.WaitForAssertion(() => Assert.Equal(2, Charts().Count));
        var bars = Charts().Single(c => (string?)c["Type"] == "bar")["Data"]!;
        Assert.Equal(new[] { "2021", "2022", "2023", "2024", "2025" }, Texts(bars["Labels"]));
        Assert.Equal(new[] { "Varav printupplaga", "Varav digital upplaga", "Varav digitala plusabonnemang" },
            bars["Datasets"]!.AsArray().Select(d => (string)d!["Label"]!));
        // 2025: 52 800 copies, of which 18 400 digital and 4 300 digital plus.
        Assert.Equal(new[] { "30100", "18400", "4300" }, bars["Datasets"]!.AsArray().Select(d => d!["Data"]![4]!.ToString()));
        var pie = Charts().Single(c => (string?)c["Type"] == "pie")["Data"]!;
        Assert.Equal(new[] { "Abonnemang fullt betalda", "Rabatt", "Friexemplar", "Lösnummer" }, Texts(pie["Labels"]));
        Assert.Contains("TS-upplaga - Dagspress", daily.Markup);
        Assert.DoesNotContain("TS-upplaga - Tidskrift", daily.Markup);
        // Only the daily's own table has this column. Its first row starts with period, days and a
        // count, and its sixth cell holds a percentage.
        var rows = Rows(daily, "Friex tillf");
        Assert.Equal(6, rows.Count);
        Assert.Equal(new[] { "2026", "Jan-jun", "Mån-lör", "150" }, rows[0][..4]);
        Assert.Equal("97%", rows[0][5]);

        var magazine = await Open<Circulation>("/basep/basefr/magazine/hem-och-tradgard/circulation");
        // Skipping the daily's two calls leaves only the magazine's charts, whose bars have two
        // datasets.
        magazine.WaitForAssertion(() => Assert.Equal(2, Charts(2).Count));
        Assert.Equal(2, Charts(2).Single(c => (string?)c["Type"] == "bar")["Data"]!["Datasets"]!.AsArray().Count);
        Assert.Contains("TS-upplaga - Tidskrift", magazine.Markup);
        Assert.DoesNotContain("TS-upplaga - Dagspress", magazine.Markup);
        // The magazine's table lists its years newest first.
        Assert.Equal(new[] { "2026", "2025", "2024", "2023", "2022", "2021" }, Rows(magazine, "Medlem ex").Select(r => r[0]));
    }

    [Fact]
    public async Task HouseholdCoverage_ShowsTheYearsHeatmap_AndATableByRegion()
    {
        var page = await Open<Household>("/basep/basefr/daily/morgonposten/household-coverage");
        Assert.Contains("Hushållstäckning 2025", page.Find(".header--left").TextContent);
        // Each heatmap path carries its area's value as data-value and its name as data-label.
        Assert.Equal("25", page.Find("path[data-label='Stockholm']").GetAttribute("data-value"));
        Assert.Equal("9", page.Find("path[data-label='Göteborg']").GetAttribute("data-value"));
        var rows = Rows(page, "Hushållstäckning");
        Assert.Equal(new[] { "Stockholm", "Västra Götaland", "Övriga Sverige" }, rows.Select(r => r[1]));
        // The first row holds all nine cells, formatted with spaces and decimal commas as shown.
        Assert.Equal(new[] { "2025", "Stockholm", "Morgonposten", "3 580 000", "1 050 000", "33 792", "3,2 %", "15,4 %", "552 890" }, rows[0]);

        // A medium without coverage data, opened next through the same services, shows no map.
        var without = await Open<Household>("/basep/basefr/magazine/motorjournalen/household-coverage");
        Assert.Empty(without.FindAll("path[data-label]"));
    }

    [Fact]
    public async Task Attachment_ShowsSectionsAndMediaTexts()
    {
        var page = await Open<Attachment>("/basep/basefr/daily/morgonposten/attachment");
        // The section name is each row's second cell. The fourth row has six cells, and the last
        // of them is empty.
        var sections = Rows(page, "Sektion/Bilaga");
        Assert.Equal(new[] { "Nyheter", "Sport", "Bostad", "Helg" }, sections.Select(r => r[1]));
        Assert.Equal(new[] { "Bilaga", "Helg", "Kultur och nöje", "1 nr / vecka", "lör", "" }, sections[3]);
        // The text table's rows start with their heading.
        Assert.Equal(new[] { "Bilagor", "Sektioner" }, Rows(page, "Text").Select(r => r[0]));
        // The empty-state text must not appear when sections exist.
        Assert.DoesNotContain("Information saknas", page.Markup);
    }

    [Fact]
    public async Task Reach_ShowsFiveYearsChart_AndSourceTable_WithTargetGroupRowsAdded()
    {
        var page = await Open<Reach>("/basep/basefr/daily/morgonposten/reach");
        page.WaitForAssertion(() => Assert.Single(Charts()));
        var line = Charts()[0]["Data"]!;
        var items = (await Http.GetFromJsonAsync<JsonNode>("reachs/morgonposten/daily"))!["reachItems"]!.AsArray();
        // The chart plots only the surveys whose name ends in Helår. The API's list is filtered on
        // that suffix and reversed to match the order of the chart's y values.
        var yearly = items.Where(i => ((string)i!["surveyName"]!).EndsWith("Helår")).Select(i => i!["reach"]!.ToString()).Reverse();
        Assert.Equal(yearly, line["Datasets"]![0]!["Data"]!.AsArray().Select(p => p!["y"]!.ToString()));
        var rows = Rows(page, "Källa");
        // The source table lists every survey in the API's order.
        Assert.Equal(items.Select(i => (string)i!["surveyName"]!), rows.Select(r => r[0]));

        var targeted = await Open<Reach>("/basep/basefr/daily/morgonposten/reach?gender=g01&age=a02");
        rows = Rows(targeted, "Källa");
        // A target group adds one row per survey, appended after the plain ones. The first added
        // row carries the first survey's name with " (målgrupp)" and a smaller reach than the
        // first plain row.
        Assert.Equal(2 * items.Count, rows.Count);
        Assert.Equal(items[0]!["surveyName"] + " (målgrupp)", rows[items.Count][0]);
        Assert.True(long.Parse(Digits(rows[items.Count][1])) < long.Parse(Digits(rows[0][1])));
    }

    /// <summary>
    /// Keeps only the digits, for example "1 234 000" gives "1234000".
    /// </summary>
    private static string Digits(string text) => new(text.Where(char.IsDigit).ToArray());

    [Fact]
    public async Task TechnicalFacts_ShowPrintFilesDeliveryColumnsAndOtherTexts()
    {
        var page = await Open<Technical>("/basep/basefr/daily/morgonposten/technical-facts");
        Assert.Equal(new[] { "Nyheter", "Bostad" }, Rows(page, "Färg och tryck").Select(r => r[0]));
        Assert.Equal(new[] { "PDF/X-1a", "JPEG" }, Rows(page, "Material").Select(r => r[0]));
        Assert.Equal(new[] { "FTP", "E-post" }, Rows(page, "Leverans").Select(r => r[0]));
        Assert.Equal(new[] { "Tabloid", "Bilaga" }, Rows(page, "Spalter och mått").Select(r => r[0]));
        Assert.Equal(new[] { "Tryckeri", "Provtryck" }, Rows(page, "Övrig information").Select(r => r[0]));
        // After the click, the first row of the Spalter och mått table holds the width label
        // followed by one width per column count.
        page.FindAll("button").First(b => b.TextContent == "Visa detaljer").Click();
        var widths = Rows(page, "Spalter och mått")[0];
        Assert.Contains("Bredd (inkl mellanrum) 41.5 85.2 128.9 172.6 216.3 260", string.Join(" ", widths));
    }

    /// <summary>A click that lands while the page renders again is lost with its handler: try again.</summary>
    private static void Tab(IRenderedComponent<OverviewLayout> page, string name) =>
        page.WaitForAssertion(() => page.FindAll(".toolbar button.text-btn").First(b => b.TextContent == name).Click());

    /// <summary>One cell of each row of the tables with the column, under the tab.</summary>
    private static string[] Column(IRenderedComponent<OverviewLayout> page, string tab, string column, int cell = 0)
    {
        // Switches tab first, then reads the chosen cell of every row that Rows waits for.
        Tab(page, tab);
        return Rows(page, column).Select(r => r[cell]).ToArray();
    }

    [Fact]
    public async Task Advertising_ChosenPriceList_FillsEveryTab()
    {
        var page = await Open<Advertising>("/basep/basefr/daily/morgonposten/advertising");
        // The header select lists the price lists by start date, newest first.
        Assert.Equal(new[] { "2026-01-01", "2025-01-01" }, page.FindAll(".section--header-right option").Select(o => o.TextContent));
        Assert.Equal(new[] { "Priser", "Rabatter", "Pristillägg", "Annonsbilagepris", "Utgivningsplan", "Upplysningar" },
            page.FindAll(".toolbar button.text-btn").Select(b => b.TextContent));
        Assert.Equal(9, Rows(page, "Pris").Count);
        // The price rows are grouped under one accordion button per section.
        Assert.Equal(new[] { "Nyhetsdelen", "Sport", "Bostad" }, page.FindAll("button.accordion").Select(b => b.TextContent));
        Assert.Equal(new[] { "Volymrabatt", "Upprepningsrabatt" }, Column(page, "Rabatter", "Rabatt"));
        Assert.Equal(new[] { "Placeringstillägg", "Färgtillägg" }, Column(page, "Pristillägg", "Volymtillägg"));
        Assert.Equal(new[] { "Bilaga i hela upplagan", "Bilaga i delupplaga" }, Column(page, "Annonsbilagepris", "Bilagans maxvikt", 1));
        Assert.Equal(new[] { "Mån–Fre", "Lör–Sön" }, Column(page, "Utgivningsplan", "Bokningsupplysningar", 1));
        // The schedule tab's select chooses a schedule, and the second cell of each of its rows is
        // the publishing day.
        page.Find(".no-card select").Change("2002");
        Assert.Equal(new[] { "2026-03-14", "2026-09-12" }, Rows(page, "Utgivningsdag").Select(r => r[1]));
        Assert.Equal(new[] { "Bongkortsåtergaranti", "Annonsvillkor" }, Column(page, "Upplysningar", "Text"));

        // Choosing the other price list rebuilds the toolbar with four tabs, without the
        // supplement price and the schedule.
        page.Find(".section--header-right select").Change("7002");
        page.WaitForAssertion(() => Assert.Equal(new[] { "Priser", "Rabatter", "Pristillägg", "Upplysningar" },
            page.FindAll(".toolbar button.text-btn").Select(b => b.TextContent)));
        // The information is the medium's, whatever the list.
        Assert.Equal(new[] { "Bongkortsåtergaranti", "Annonsvillkor" }, Rows(page, "Text").Select(r => r[0]));
        // Each Column call switches to its tab before reading; for this list the Pris tables'
        // first cells are sizes.
        Assert.Equal(new[] { "1/2", "1/1", "1/2" }, Column(page, "Priser", "Pris"));
        Assert.Equal(new[] { "Nyhetsdelen", "Sport" }, page.FindAll("button.accordion").Select(b => b.TextContent));
        Assert.Equal(new[] { "5 % från 120 000 kr", "8 % vid 5 införanden" }, Column(page, "Rabatter", "Rabatt", 1));
        Assert.Equal(new[] { "15 %", "2 800 kr" }, Column(page, "Pristillägg", "Volymtillägg", 2));
    }

    [Fact]
    public async Task MediaWithoutData_ShowNoRowsOnAnyTab()
    {
        const string daily = "/basep/basefr/daily/skargardsposten/";
        var circulation = await Open<Circulation>(daily + "circulation");
        // Without circulation data no bar chart is drawn and no table is shown.
        Assert.DoesNotContain(Charts(), c => (string?)c["Type"] == "bar");
        Assert.Empty(circulation.FindAll("table"));

        // Without coverage rows the client asks the heatmap for media 0: no municipalities, no rows.
        var household = await Open<Household>(daily + "household-coverage");
        Assert.Empty(household.FindAll("tbody tr"));

        var attachment = await Open<Attachment>(daily + "attachment");
        Assert.Empty(attachment.FindAll("table"));
        Assert.Contains("Information saknas", attachment.Markup);

        // Without surveys the reach starts folded; unfolded it has no rows.
        var reach = await Open<Reach>("/basep/basefr/daily/morgonposten-sondag/reach");
        // The folded reach shows one "Klicka här" button, and after the click no button is left in
        // the body.
        reach.FindAll("button.text-btn").Single(b => b.TextContent.StartsWith("Klicka här")).Click();
        reach.WaitForAssertion(() => Assert.Empty(reach.FindAll("#overview-body-wrapper button")));
        Assert.Empty(reach.FindAll("table"));
        // No time-line config may appear among the recorded chart calls.
        Assert.DoesNotContain(Charts(), c => (string?)c["Type"] == "time-line");

        var technical = await Open<Technical>(daily + "technical-facts");
        Assert.Empty(technical.FindAll("table"));
        Assert.Contains("Information saknas", technical.Markup);

        var advertising = await Open<Advertising>("/basep/basefr/magazine/resemagasinet/advertising");
        // A magazine without price lists shows no tab buttons, select or table.
        Assert.Empty(advertising.FindAll("button.text-btn, select, table"));
    }
}
