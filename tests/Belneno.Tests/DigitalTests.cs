/*
 * Tests that sign in, render each digital media page (basics, advertising, reach, traffic) inside
 * OverviewLayout, and compare what the page shows with what the in-process API answers when the
 * same routes are fetched directly through Http. Each test signs in first, then navigates and
 * renders, then waits with WaitForAssertion until the page's asynchronous loads have filled it.
 * The private helpers read table cells, header spans and the chart configs the components passed
 * to JS.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Belneno.Web.Pages.Digital;
using Belneno.Web.Shared;
using Bunit;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Belneno.Tests;

public class DigitalTests : ClientTest
{
    public DigitalTests(StandIn api) : base(api)
    {
    }

    /// <summary>
    /// Navigating before rendering lets the page start from the given route and query, with
    /// OverviewLayout wrapped around it as its Body.
    /// </summary>
    private IRenderedComponent<OverviewLayout> InLayout<TPage>(string route) where TPage : IComponent
    {
        Navigation.NavigateTo(route);
        return Render<OverviewLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<TPage>(0); b.CloseComponent(); })));
    }

    /// <summary>
    /// A missing field makes the null-forgiving chain throw, which fails the test.
    /// </summary>
    private async Task<JsonArray> Json(string url, string field) => (await Http.GetFromJsonAsync<JsonNode>(url))![field]!.AsArray();

    /// <summary>The configs the chart components handed to JS, newest last.</summary>
    private List<JsonNode> Charts(string type) => JSInterop.Invocations.Where(i => i.Identifier == "loadChart")
        .Select(i => JsonNode.Parse(JsonSerializer.Serialize(i.Arguments[1]))!).Where(c => (string?)c["Type"] == type).ToList();

    /// <summary>
    /// Reads one dataset's values, either bare numbers or the named field of each point, such as
    /// "y" on the timeline.
    /// </summary>
    private static IEnumerable<long> Data(JsonNode chart, int dataset, string? field = null) =>
        chart["Data"]!["Datasets"]![dataset]!["Data"]!.AsArray().Select(v => (long)(field == null ? v : v![field])!);

    /// <summary>
    /// ElementAt throws when fewer buttons match, so inside WaitForAssertion a press retries until
    /// the button has rendered.
    /// </summary>
    private static void Press(IRenderedComponent<OverviewLayout> page, string text, int index = 0) =>
        page.FindAll("button").Where(b => b.TextContent.Trim() == text).ElementAt(index).Click();

    /// <summary>
    /// Rows with fewer cells than the highest column asked for are skipped; columns 0 and 1 of a
    /// row with "Helår" and "123'" give "Helår 123'".
    /// </summary>
    private static List<string> Cells(IRenderedComponent<OverviewLayout> page, params int[] columns) =>
        page.FindAll("tr[role=row]").Select(tr => tr.QuerySelectorAll("td")).Where(td => td.Length > columns.Max())
            .Select(td => string.Join(" ", columns.Select(c => td[c].TextContent.Trim()))).ToList();

    private static string Shown(IRenderedComponent<OverviewLayout> page, string selector, int index = 0) =>
        page.FindAll(selector).ElementAt(index).TextContent.Trim();

    /// <summary>
    /// Returns "" rather than null, so a missing span fails as an unequal string.
    /// </summary>
    private static string Header(IRenderedComponent<OverviewLayout> page, string start) =>
        page.FindAll("span.info-data").Select(s => s.TextContent.Trim()).FirstOrDefault(t => t.StartsWith(start)) ?? "";

    /// <summary>
    /// Formats the first gender data point's field with n0, the way the page shows figures.
    /// </summary>
    private async Task<string> Gender(string platform, string query, string field) =>
        $"{(long)(await Json($"charts/genderBar?friendlyMediaName=morgonposten&platform={platform}&{query}", "dataPoints"))[0]![field]!:n0}";

    [Fact]
    public async Task DigitalBasics_OfADesktopSiteAndAnApp_ShowInterestsAndFacts_DayWeekToggleChangesTheFigures()
    {
        // The API's data routes answer 401 without a valid bearer token, so sign-in comes before
        // any page or fetch.
        await SignIn();
        var page = InLayout<Basics>("/brand/morgonposten/desktop/morgonposten/basics");
        string week = await Gender("desktop", "time=weekly", "totalReach"), day = await Gender("desktop", "time=daily", "totalReach");
        page.WaitForAssertion(() => Assert.Equal($"Total räckvidd: {week}", Header(page, "Total")));
        Assert.Equal(await Gender("desktop", "time=weekly", "reach"), Shown(page, ".female .quantity"));
        var basics = (await Http.GetFromJsonAsync<JsonNode>("basics/digital/morgonposten/desktop"))!;
        var interests = basics["sesameInterests"]!.AsArray().Select(i => (string?)i!["name"]).ToList();
        // Guards against both sides being empty and the order check below passing on nothing.
        Assert.NotEmpty(interests);
        page.WaitForAssertion(() => Assert.Equal(interests, page.FindAll(".card--large").First(c => c.TextContent.Contains("Topp 10 Intressen"))
            .QuerySelectorAll("tbody tr td:first-child").Select(td => td.TextContent.Trim())));
        // Collapsing runs of whitespace keeps line breaks in the markup from breaking the match.
        Assert.Contains($"Grundad år {basics["media"]!["founded"]}", string.Join(" ", Shown(page, ".overview-content--aside").Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)));

        Press(page, "Dag");
        page.WaitForAssertion(() => Assert.Equal($"Total räckvidd: {day}", Header(page, "Total")));
        // Shows that the toggle changed the figures rather than the two periods coinciding.
        Assert.NotEqual(week, day);
        Assert.Equal(await Gender("desktop", "time=daily", "reach"), Shown(page, ".female .quantity"));

        // The page stays and reloads for the app's route, weekly again.
        await page.InvokeAsync(() => Navigation.NavigateTo("/brand/morgonposten/mobile-app/morgonposten/basics"));
        // Fetched after navigating; a total unlike the desktop one shows that the page reloaded
        // for the new route.
        string app = await Gender("mobile-app", "time=weekly", "totalReach");
        page.WaitForAssertion(() => Assert.Equal($"Total räckvidd: {app}", Header(page, "Total")));
        Assert.NotEqual(week, app);
    }

    [Fact]
    public async Task DigitalBasics_WithATargetGroup_TheGroupCardTogglesDayAndWeekOnItsOwn()
    {
        await SignIn();
        // The page takes a comma list in age, while the API takes repeated genders and ages keys.
        var page = InLayout<Basics>("/brand/morgonposten/desktop/morgonposten/basics?gender=g01&age=a02,a03");
        const string group = "genders=g01&ages=a02&ages=a03";
        // With a target group the page shows two cards, so the wait is for both quantities.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".female .quantity").Count));
        Assert.Equal($"Vald målgruppspopulation: {await Gender("desktop", group, "totalReach")}", Header(page, "Vald målgruppspop"));
        Assert.Equal(await Gender("desktop", $"time=weekly&{group}", "reach"), Shown(page, ".female .quantity", 1));

        Press(page, "Dag", 1);
        string day = await Gender("desktop", $"time=daily&{group}", "reach");
        page.WaitForAssertion(() => Assert.Equal(day, Shown(page, ".female .quantity", 1)));
        Assert.NotEqual(await Gender("desktop", $"time=weekly&{group}", "reach"), day);
        Assert.Equal(await Gender("desktop", "time=weekly", "reach"), Shown(page, ".female .quantity"));
    }

    [Fact]
    public async Task DigitalAdvertising_PriceListRowsAndTheOtherTabs()
    {
        await SignIn();
        var page = InLayout<Advertising>("/brand/morgonposten/desktop/morgonposten/advertising");
        var lists = await Json("prices/morgonposten/desktop", "priceLists");
        var result = (await Http.GetFromJsonAsync<JsonNode>($"Advertising/Digital/Prices/{lists[0]!["id"]}"))!;
        // Looks up a section or format name by id; First throws for an unknown id.
        string Name(string list, JsonNode? id) => (string)result[list]!.AsArray().First(x => (int)x!["id"]! == (int)id!)!["name"]!;
        // One row per section and format: the price with the lower id, the other one as the alternative.
        var expected = result["prices"]!.AsArray().GroupBy(p => (Name("mediaSections", p!["mediaSectionId"]), (int)p!["mediaFormatId"]!))
            .Select(g => g.OrderBy(p => (int)p!["id"]!).Select(p => $"{(decimal)p!["amount"]!:n0} {p["amountUnitName"]}").ToList())
            .Select(amounts => $"{amounts[0]} {amounts.ElementAtOrDefault(1)}".Trim()).Order().ToList();

        // The select's options are the price lists' ids, in the API's order.
        page.WaitForAssertion(() => Assert.Equal(lists.Select(l => l!["id"]!.ToString()), page.FindAll("select option").Select(o => o.GetAttribute("value"))));
        // Both sides are sorted, so row order doesn't matter; Trim drops the trailing space a row
        // without an alternative leaves.
        page.WaitForAssertion(() => Assert.Equal(expected, Cells(page, 3, 4).Select(c => c.Trim()).Order()));
        Assert.Equal(result["mediaSections"]!.AsArray().Select(s => (string)s!["name"]!), page.FindAll("button.accordion").Select(b => b.TextContent.Trim()));

        Press(page, "Rabatter");
        // An absolute URL on another host still reaches the in-process API, since its handler
        // takes every request.
        var discounts = await Json($"https://pricelist-api.example/Advertising/Print/Discounts/{lists[0]!["id"]}", "discounts");
        page.WaitForAssertion(() => Assert.Equal(discounts.Select(d => $"{d!["discountTypeName"]} {d["mediaPosition"]!["name"]}"), Cells(page, 0, 2)));
        Press(page, "Pristillägg");
        var additions = await Json($"https://pricelist-api.example/Advertising/Print/Additions/{lists[0]!["id"]}", "additionGroups");
        // Each addition group's type name in column 0 and its first addition's brief in column 2,
        // in the API's order.
        page.WaitForAssertion(() => Assert.Equal(additions.Select(a => $"{a!["additionType"]!["name"]} {a["additions"]![0]!["brief"]}"), Cells(page, 0, 2)));
    }

    /// <summary>The reach table's source and individuals ('000) as the stand-in answered them.</summary>
    private static IEnumerable<string> ReachRows(JsonArray items) =>
        items.Select(i => $"{i!["surveyName"]} {decimal.Round((decimal)i["reach"]! / 1000):n0}'");

    [Fact]
    public async Task DigitalReach_TimelineAndTable_WithAndWithoutATargetGroup()
    {
        await SignIn();
        // api already holds a query, so the group's values are appended with & further down.
        const string path = "/brand/morgonposten/desktop/morgonposten/reach", api = "morgonposten/desktop?time=weekly";
        var page = InLayout<Reach>(path);
        var all = await Json($"reachs/{api}", "reachItems");
        // Figures older than the last six months show only on request.
        string newest = all.Max(i => (string)i!["period"]!)!;
        // Compares the newest period with this month and the five before, each as yyyy-MM; when
        // none matches, older rows are hidden until the button is pressed.
        if (!Enumerable.Range(0, 6).Any(m => DateTime.Today.AddMonths(-m).ToString("yyyy-MM") == newest))
        {
            page.WaitForAssertion(() => Press(page, "Klicka här för att se data från tidigare år"));
        }

        // ReachRows shows reach in thousands: 123456 becomes "123'".
        page.WaitForAssertion(() => Assert.Equal(ReachRows(all), Cells(page, 0, 1)));
        // Without FromDate and ToDate the route's window runs from DateTime.MinValue to
        // DateTime.MaxValue.
        var spline = (await Http.GetFromJsonAsync<JsonNode>($"charts/ReachSpline?friendlyMediaName=morgonposten&platform=desktop&selectedPeriod=T1&time=weekly"))!;
        // Year, tertial and month points merged in date order; a missing series counts as empty.
        var points = new[] { "reachYearDataPoints", "reachTertialDataPoints", "reachMonthDataPoints" }
            .SelectMany(s => spline[s]?.AsArray() ?? []).OrderBy(p => (DateTime)p!["date"]!).Select(p => (long)p!["value"]!);
        // Last is the newest config, from the latest render.
        var line = Charts("time-line").Last();
        Assert.Single(line["Data"]!["Datasets"]!.AsArray());
        Assert.Equal(points, Data(line, 0, "y"));

        Press(page, "Dag");
        var daily = await Json("reachs/morgonposten/desktop?time=daily", "reachItems");
        page.WaitForAssertion(() => Assert.Equal(ReachRows(daily), Cells(page, 0, 1)));
        Assert.NotEqual(ReachRows(all), ReachRows(daily));

        // With a target group the group's rows follow the whole audience's, and the timeline gets its line.
        await DisposeComponentsAsync();
        // A fresh render after disposing the first page, this time with a target group in the
        // query.
        page = InLayout<Reach>(path + "?gender=g01&age=a02,a03");
        var group = await Json($"reachs/{api}&genders=g01&ages=a02&ages=a03", "reachItems");
        page.WaitForAssertion(() => Assert.Equal(ReachRows(all).Concat(ReachRows(group)), Cells(page, 0, 1)));
        line = Charts("time-line").Last();
        Assert.Equal(2, line["Data"]!["Datasets"]!.AsArray().Count);
        // The API appends " (målgrupp)" to each survey name when genders, ages or regions are
        // sent.
        Assert.Contains("(målgrupp)", (string)line["Data"]!["Datasets"]![1]!["Label"]!);
        // A subgroup's reach is scaled from smaller counts, so its summed line lies below the
        // whole audience's.
        Assert.True(Data(line, 1, "y").Sum() < Data(line, 0, "y").Sum());
    }

    [Fact]
    public async Task Traffic_ThreeWeeklyCharts_YearSelectRefetches_UnitSelectFiltersTheTable()
    {
        await SignIn();
        var page = InLayout<Traffic>("/brand/morgonposten/desktop/morgonposten/traffic");
        var latest = await Json("traffic/morgonposten/desktop", "siteTrafficItems");
        IEnumerable<string> Rows(JsonArray items, string unit) =>
            items.Where(i => (string?)i!["unitName"] == unit).Select(i => $"{i!["year"]} {unit} {i["serial"]} {(long)i["pageViews"]!:n0}");

        // The table starts on the "total v." unit.
        page.WaitForAssertion(() => Assert.Equal(Rows(latest, "total v."), Cells(page, 0, 1, 2, 3)));
        var charts = Charts("line");
        Assert.Equal(new[] { "Sidvisningar", "Unika", "Besök" }, charts.Select(c => (string)c["Data"]!["Datasets"]![0]!["Label"]!));
        var totals = latest.Where(i => (string?)i!["unitName"] == "total v.").ToList();
        // The three charts' first datasets hold page views, unique browsers and visits in that
        // order.
        Assert.Equal(totals.Select(i => (long)i!["pageViews"]!), Data(charts[0], 0));
        Assert.Equal(totals.Select(i => (long)i!["uniqueBrowsers"]!), Data(charts[1], 0));
        Assert.Equal(totals.Select(i => (long)i!["visits"]!), Data(charts[2], 0));

        // Asserted without waiting: changing the unit only filters rows already loaded.
        page.FindAll(".header--right select")[1].Change("Sverige v.");
        Assert.Equal(Rows(latest, "Sverige v."), Cells(page, 0, 1, 2, 3));

        // The year before the newest item's year, fetched below from the route that takes a year.
        int before = (int)latest[0]!["year"]! - 1;
        page.FindAll(".header--right select")[0].Change(before.ToString());
        var older = await Json($"traffic/morgonposten/desktop/{before}", "siteTrafficItems");
        page.WaitForAssertion(() => Assert.Equal(Rows(older, "total v."), Cells(page, 0, 1, 2, 3)));
        // Guards against both sides being empty and the comparison above passing on nothing.
        Assert.NotEmpty(older);
    }
}
