/*
 * Drives the sidebar, the search page and the layout through bunit against the test base's
 * signed-in client. Each test signs in and then acts on a rendered component. Where an action
 * navigates, the test reads LastNavigation, navigates there itself and renders a fresh component
 * to read the new state. The calculation test takes its expected rows from a direct Http call to
 * the reach endpoint with the same filters, so the table is checked against that response rather
 * than fixed numbers. The last test checks the layout's open and closed states against the
 * appconfig entry read and written through localStorage interop.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Belneno.Web.Pages;
using Belneno.Web.Shared;
using Bunit;
using Xunit;

namespace Belneno.Tests;

public class SidebarTests : ClientTest
{
    public SidebarTests(StandIn api) : base(api)
    {
        // A search started by Beräkna shows the full calculation modal; the short one closes on a
        // timer thread, which bunit's renderer does not accept.
        JSInterop.Setup<string>("getSessionItem", "IsSearchLoad").SetResult("1");
    }

    /// <summary>
    /// Types the term into the input whose placeholder starts with the given text and waits for a
    /// hit containing it. The click also runs inside WaitForAssertion, so if the list renders again
    /// between finding and clicking, the step is retried.
    /// </summary>
    private static void Pick(IRenderedComponent<Sidebar> bar, string placeholder, string term, string hit)
    {
        bar.Find($"input[placeholder^='{placeholder}']").Input(term);
        bar.WaitForAssertion(() => Assert.Contains(bar.FindAll("ul.search-hits li"), li => li.TextContent.Contains(hit)));
        bar.WaitForAssertion(() => bar.FindAll("ul.search-hits li").First(li => li.TextContent.Contains(hit)).Click());
    }

    /// <summary>
    /// First throws while no button with exactly this trimmed text exists, and WaitForAssertion
    /// retries on that, so buttons that load later are waited for.
    /// </summary>
    private static void Press(IRenderedComponent<Sidebar> bar, string text) =>
        bar.WaitForAssertion(() => bar.FindAll("button").First(b => b.TextContent.Trim() == text).Click());

    [Fact]
    public async Task QuickSearch_ListsMatchingTitles_AndOpensTheChosenMedium()
    {
        await SignIn();
        Navigation.NavigateTo("/start");
        var bar = Render<Sidebar>();

        // A term with no match must leave exactly one list item, "Inga träffar", because the whole
        // sequence is compared.
        bar.Find("input[placeholder^='Titel']").Input("zzzz");
        bar.WaitForAssertion(() => Assert.Equal(new[] { "Inga träffar" }, bar.FindAll("ul.search-hits li").Select(li => li.TextContent)));

        Pick(bar, "Titel", "morg", "Morgonposten (Dagspress)");
        bar.WaitForAssertion(() => Assert.Equal("/basep/basefr/daily/morgonposten/basics", LastNavigation));
    }

    [Fact]
    public async Task Calculate_ShowsTheReachTheStandInComputedForTheChosenGroup_AndResetClearsIt()
    {
        await SignIn();
        Navigation.NavigateTo("/start");
        var bar = Render<Sidebar>();
        // Waits until the platform buttons have loaded before pressing any of them.
        bar.WaitForAssertion(() => Assert.Contains(bar.FindAll("button"), b => b.TextContent.Trim() == "Dagspress"));

        Press(bar, "Dagspress");
        Press(bar, "Kvinnor");
        Press(bar, "25-34");
        // Regions are chosen by clicking map paths by their data-label; choosing two regions gives
        // "r01,r02" in the address.
        bar.Find("path[data-label='Stockholm']").Click();
        bar.Find("path[data-label='Västra Götaland']").Click();
        Press(bar, "Beräkna");

        // Follows the address Beräkna produced so that the Search page rendered below reads these
        // filters from the query.
        Navigation.NavigateTo(LastNavigation);
        var query = System.Web.HttpUtility.ParseQueryString(new Uri(Navigation.Uri).Query);
        Assert.Equal("/s", new Uri(Navigation.Uri).AbsolutePath);
        Assert.Equal(("p06", "g01", "a02", "r01,r02"), (query["platform"], query["gender"], query["age"], query["region"]));

        var search = Render<Search>();
        search.WaitForAssertion(() => Assert.NotEmpty(search.FindAll("tr[role=row] td a")));
        // The endpoint takes regions as repeated parameters, where the page address joins them
        // with a comma. Time and size are copied from the page's query so that both sides use the
        // same settings.
        var expected = (await Http.GetFromJsonAsync<JsonNode>(
            $"discovery/reach/targets?platforms=p06&genders=g01&ages=a02&regions=r01&regions=r02&view=detailed&time={query["time"]}&size={query["size"]}"))!;
        // Flattens the rows of every target table into "name firstValue" strings, in order, to
        // compare with the shown rows.
        var rows = expected["targetTables"]!.AsArray().SelectMany(t => t!["targetRows"]!.AsArray())
            .Select(r => $"{r!["mediaName"]} {r["columnValues"]![0]}").ToList();
        var shown = search.FindAll("tr[role=row]").Where(tr => tr.QuerySelector("td a") != null)
            .Select(tr => $"{tr.QuerySelector("td a")!.TextContent} {tr.QuerySelectorAll("td.text-right")[0].TextContent}").ToList();
        Assert.Equal(rows, shown);

        Press(bar, "Återställ");
        Assert.Equal("/start", LastNavigation);
        // With the predicate always true, this passes only when no filter button is active.
        Assert.DoesNotContain(bar.FindAll("button.filter--button.active"), b => true);

        // Loaded with circulation and a platform in the address, Beräkna keeps the circulation type.
        await DisposeComponentsAsync();
        Navigation.NavigateTo("/s?size=all&view=detailed&sort=upplaga&time=weekly&direction=desc&type=circulation&platform=p06");
        bar = Render<Sidebar>();
        Press(bar, "Beräkna");
        Assert.Contains("type=circulation", LastNavigation);
    }

    /// <summary>
    /// Only rows with a link cell count, so header rows drop out. Each row becomes its link text
    /// plus the text of its first right-aligned cell.
    /// </summary>
    private static List<string> Rows(IRenderedComponent<Search> page) =>
        page.FindAll("tr[role=row]").Where(tr => tr.QuerySelector("td a") != null)
            .Select(tr => $"{tr.QuerySelector("td a")!.TextContent} {tr.QuerySelectorAll("td.text-right")[0].TextContent}").ToList();

    /// <summary>
    /// Acts until the page navigates to an address holding the expected text: an act that lands
    /// while the page renders again after loading is lost.
    /// </summary>
    private void Until(IRenderedComponent<Search> page, Action act, string expected) =>
        page.WaitForAssertion(() =>
        {
            // The act is repeated on every retry until LastNavigation holds the expected text.
            act();
            Assert.Contains(expected, LastNavigation);
        });

    /// <summary>
    /// Follows the page's last navigation and renders the page anew at that address.
    /// </summary>
    private async Task<IRenderedComponent<Search>> Follow()
    {
        Navigation.NavigateTo(LastNavigation);
        // The old components are disposed only after the navigation, so the new page renders at
        // the followed address.
        await DisposeComponentsAsync();
        var page = Render<Search>();
        // Callers always get a page whose table has rows.
        page.WaitForAssertion(() => Assert.NotEmpty(Rows(page)));
        return page;
    }

    [Fact]
    public async Task SearchPage_SortPageSizeAndWeekDaySwitch_EachChangeTheTable()
    {
        await SignIn();
        // Starts with two platforms, 25 rows per page, sorted by räckvidd descending; more than
        // ten rows must show.
        Navigation.NavigateTo("/s?platform=p06,p07&size=25&sort=räckvidd&direction=desc");
        var page = Render<Search>();
        page.WaitForAssertion(() => Assert.True(Rows(page).Count > 10));
        // Kept to compare with the daily table at the end.
        var weekly = Rows(page);

        Until(page, () => page.FindAll("a.col-head").First(a => a.TextContent.Trim() == "Medie").Click(), "sort=medie");
        page = await Follow();
        var names = page.FindAll("tr[role=row] td a").Select(a => a.TextContent).ToList();
        // Descending order under a Swedish, case-sensitive comparer, where å, ä and ö sort after
        // z.
        Assert.Equal(names.OrderByDescending(n => n, StringComparer.Create(new System.Globalization.CultureInfo("sv-SE"), false)), names);

        Until(page, () => page.Find("select").Change("10"), "size=10");
        page = await Follow();
        Assert.Equal(10, Rows(page).Count);

        Until(page, () => page.FindAll("button").First(b => b.TextContent.Trim() == "Dag").Click(), "time=daily");
        page = await Follow();
        Assert.Contains("time=daily", Navigation.Uri);
        // Daily rows must differ from the first ten weekly ones, and the fifth column of every row
        // must read "Dag".
        Assert.NotEqual(weekly.Take(10), Rows(page));
        Assert.All(page.FindAll("tr[role=row] td:nth-child(5)"), td => Assert.Equal("Dag", td.TextContent));
    }

    [Fact]
    public async Task SidebarAndSectionStates_AreReadBackFromStorage_AndWrittenOnToggle()
    {
        await SignIn();
        Navigation.NavigateTo("/start");
        // The stored config has the Plattform section open and the sidebar closed. The layout must
        // show the nosidebar class, Plattform active and Kategori not.
        JSInterop.Setup<string>("localStorage.getItem", "appconfig").SetResult("{\"platform\":\"isopen\",\"closedsidebar\":\"true\"}");
        var layout = Render<MainLayout>(p => p.Add(l => l.Body, (Microsoft.AspNetCore.Components.RenderFragment)(b => { })));

        layout.WaitForAssertion(() => Assert.Contains("nosidebar", layout.Markup));
        var platform = layout.FindAll("button.sidebar--header").First(b => b.TextContent == "Plattform");
        Assert.Contains("active", platform.ClassName);
        Assert.DoesNotContain("active", layout.FindAll("button.sidebar--header").First(b => b.TextContent == "Kategori").ClassName);

        // Toggling Plattform must write "!isopen". Toggling the sidebar must produce some setItem
        // call whose value has no closedsidebar key.
        platform.Click();
        layout.Find("button.sidebar--toggle").Click();
        var written = JSInterop.Invocations.Where(i => i.Identifier == "localStorage.setItem" && (string?)i.Arguments[0] == "appconfig")
            .Select(i => (string)i.Arguments[1]!).ToList();
        Assert.Contains(written, json => json.Contains("\"platform\":\"!isopen\""));
        Assert.Contains(JSInterop.Invocations, i => i.Identifier == "localStorage.setItem" && ((string)i.Arguments[1]!).Contains("closedsidebar") == false);
    }
}
