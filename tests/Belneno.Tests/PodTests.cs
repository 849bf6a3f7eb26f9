/*
 * Exercises the Poddindex Blazor pages under bUnit: each test navigates to an address, renders a
 * page component and waits for the data it loads to appear. The helpers read the rendered DOM
 * (podcast links, buttons, selects) and the JS interop calls the pages make, decoding the last
 * "download" call as CSV and every "loadChart" call as a "labels: data" string. Many controls only
 * write a new URL, so the tests navigate to that URL themselves and then assert on the reloaded
 * page. The last tests check query-string binding with its defaults, and the pod service's view
 * model, directly.
 */
using System.Text;
using System.Text.Json;
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Pages.PoddIndex;
using Belneno.Web.Services;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belneno.Tests;

public class PodTests : ClientTest
{
    private static readonly Guid Poddfabriken = new("4547b65d-ccf7-469c-d8ec-08da752edf7e");
    private static readonly Guid NordmediaLjud = new("ceea7ef7-5fb7-4b75-8718-85c7d09cf071");
    private static readonly Guid Berattarhuset = new("7a1b2c3d-0001-4b00-8000-000000000001");
    private static readonly Guid Brottsplatsen = new("6f1a2b3c-0002-4a00-9000-000000000002");
    /// <summary>
    /// Podcast names in the order the week 49 top list shows them; the sort and paging assertions
    /// below derive their expectations from this order (for example, page 2 at size 3 is
    /// Week49[3..6]).
    /// </summary>
    private static readonly string[] Week49 =
        { "Skratta lagom", "Brottsplatsen", "Affärsläget", "Historiska samtal", "Sportsnack", "Vetenskapsfredag", "Morgonpodden", "Löparpodden" };

    public PodTests(StandIn api) : base(api)
    {
    }

    /// <summary>
    /// Takes the text of every link whose href contains "/podcast/", in document order, so the
    /// result is the podcast names as listed on the page.
    /// </summary>
    private static List<string> Names<T>(IRenderedComponent<T> page) where T : IComponent =>
        page.FindAll("a[href*='/podcast/']").Select(a => a.TextContent).ToList();

    /// <summary>
    /// Clicks the first button whose trimmed text equals the given label, inside the renderer's
    /// dispatcher; First throws if no button matches.
    /// </summary>
    private static Task Press<T>(IRenderedComponent<T> page, string text) where T : IComponent =>
        page.InvokeAsync(() => page.FindAll("button").First(b => b.TextContent.Trim() == text).Click());

    /// <summary>The rows of the last downloaded CSV (tab-separated, quoted, under a header line).</summary>
    private List<string[]> Csv()
    {
        // Only the last "download" invocation counts, so a test that exports twice reads the newer
        // file. The argument is serialized to a JSON node so that its content can be read by
        // property name.
        var file = JsonSerializer.SerializeToNode(JSInterop.Invocations.Last(i => i.Identifier == "download").Arguments[0])!;
        // The file content is base64 under "ContentStream", or under "base64" when the first
        // property is absent, and is decoded as UTF-8.
        var text = Encoding.UTF8.GetString(Convert.FromBase64String((string)(file["ContentStream"] ?? file["base64"])!));
        // Empty lines are dropped and the header is skipped. Quotes are trimmed only from each
        // field's ends, so a field that holds a tab would split.
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1)
            .Select(line => line.Split('\t').Select(field => field.Trim('"')).ToArray()).ToList();
    }

    /// <summary>
    /// Labels and data of the charts drawn after the first <paramref name="skip"/>, once there are
    /// <paramref name="count"/> of them: they are drawn after the last render, so this polls.
    /// </summary>
    private List<string> Charts(int skip = 0, int count = 0)
    {
        // SpinUntil gives up after ten seconds without throwing, and the code then reads whatever
        // charts exist. Example: Charts(2, 2) waits for four "loadChart" calls.
        SpinWait.SpinUntil(() => JSInterop.Invocations.Count(i => i.Identifier == "loadChart") >= skip + count, TimeSpan.FromSeconds(10));
        // Count only sets how long to wait: every chart after the first skip is returned, not just
        // count of them.
        return JSInterop.Invocations.Where(i => i.Identifier == "loadChart").Skip(skip).Select(i =>
        {
            // The second argument of each call carries the chart config; only Labels and the first
            // dataset's Data are read.
            var data = JsonSerializer.SerializeToNode(i.Arguments[1])!["Data"]!;
            return $"{string.Join(",", data["Labels"]!.AsArray())}: {string.Join(",", data["Datasets"]![0]!["Data"]!.AsArray())}";
        }).ToList();
    }

    [Fact]
    public async Task TopList_ShowsTheWeeksTop20_ViewButtonsSortPagingExportChartsAndNews()
    {
        // Signed out: the Poddindex pages are open to every visitor.
        Navigation.NavigateTo("/poddindex");
        // The bare address is redirected to the current week, which the next assertion checks
        // against LastNavigation.
        var page = Render<SearchPodTop>();
        page.WaitForAssertion(() => Assert.Equal(Week49, Names(page)));
        Assert.Equal("/poddindex?week=49&year=2026", LastNavigation);
        // The redirect loads the page a second time; the rest works on the page at that address.
        await DisposeComponentsAsync();
        Navigation.NavigateTo(LastNavigation);
        page = Render<SearchPodTop>();
        page.WaitForAssertion(() => Assert.Equal(Week49, Names(page)));
        Settle(page);
        Assert.Contains("Topp 20 år 2026 vecka 49", page.Find("h1").TextContent);
        // Row index 1 is the second podcast, Brottsplatsen. The expectation takes the first cell
        // (the rank) followed by the cells from the fourth on, skipping the two in between.
        var cells = page.FindAll("tbody tr")[1].QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToArray();
        Assert.Equal(new[] { "2", "Brottsplatsen", "1", $"{82229:n0}", $"{0.1223m:P1}", $"{135874:n0}", $"{-0.3062m:P1}" }, cells[3..].Prepend(cells[0]));
        // The two polygons in that row are expected to carry these two fill colours, one for each
        // change value.
        Assert.Equal(new[] { "#7cca0c", "#cd0c17" }, page.FindAll("tbody tr")[1].QuerySelectorAll("polygon").Select(p => p.GetAttribute("fill")));

        // The first click on the Podcast header sorts by name ascending, the second descending.
        page.FindAll("button.col-head").First(b => b.TextContent.Trim() == "Podcast").Click();
        Assert.Equal(Week49.Order(), Names(page));
        page.FindAll("button.col-head").First(b => b.TextContent.Trim() == "Podcast").Click();
        Assert.Equal(Week49.OrderDescending(), Names(page));
        // The export renders the page again, and the rows keep their sort.
        await page.InvokeAsync(() => page.Find("button.export").Click());
        // The export completes asynchronously, so the test waits until the decoded CSV has one row
        // per listed podcast.
        page.WaitForAssertion(() => Assert.Equal(Week49.Length, Csv().Count));
        Assert.Equal(Week49.OrderDescending(), Names(page));

        await Press(page, "Kommersiella");
        // Kommersiella leaves out the two podcasts that the Public Service button lists below.
        page.WaitForAssertion(() => Assert.Equal(Week49.Except(new[] { "Vetenskapsfredag", "Morgonpodden" }), Names(page)));
        Assert.Equal("true", page.FindAll("button[aria-pressed]").First(b => b.TextContent == "Kommersiella").GetAttribute("aria-pressed"));
        await page.InvokeAsync(() => page.Find("button.export").Click());
        // CSV column 5 holds the podcast name and column 2 the week, so the filtered export must
        // match the table's rows in order.
        page.WaitForAssertion(() => Assert.Equal(Names(page), Csv().Select(row => row[5])));
        Assert.All(Csv(), row => Assert.Equal("49", row[2]));
        await Press(page, "Public Service");
        page.WaitForAssertion(() => Assert.Equal(new[] { "Vetenskapsfredag", "Morgonpodden" }, Names(page)));
        await Press(page, "Alla");
        page.WaitForAssertion(() => Assert.Equal(Week49, Names(page)));
        // Size 3 over eight podcasts gives ceil(8/3) = 3 page links.
        Navigation.NavigateTo("/poddindex?week=49&year=2026&size=3");
        page.WaitForAssertion(() => Assert.Equal(Week49[..3], Names(page)));
        Assert.Equal(new[] { "1", "2", "3" }, page.FindAll("ul.paginate li:not(.paginate-arrow) a").Select(a => a.TextContent));
        // The page link is followed by navigating to its href, and the page reloads on that
        // address.
        Navigation.NavigateTo(page.FindAll("ul.paginate a").First(a => a.TextContent == "2").GetAttribute("href")!);
        page.WaitForAssertion(() => Assert.Equal(Week49[3..6], Names(page)));

        // The five suppliers' weekly reach (the last four weeks), and the three latest news.
        Assert.Equal(5, page.FindAll(".card--large-header").Count(h => h.TextContent.EndsWith("Total Teknisk Medieräckvidd")));
        // Waits for five charts and checks that one of them holds the four weeks 46 to 49 with
        // their values.
        Assert.Contains("2026 v46,2026 v47,2026 v48,2026 v49: 66786,74438,72211,76107", Charts(0, 5));
        // The five charts must differ from one another.
        Assert.Equal(5, Charts().Distinct().Count());
        Assert.Equal(new[] { "Publicering vecka 49", "Ny publicist: Skrattfabriken", "Så mäts teknisk medieräckvidd" },
            page.FindAll(".pod--news h2 a").Select(a => a.TextContent));
    }

    /// <summary>
    /// Runs tasks on the renderer's dispatcher. The typeahead's timer continues on the scheduler
    /// that was current when it was set; under this one its answer renders on the dispatcher.
    /// </summary>
    private sealed class DispatcherScheduler(Dispatcher dispatcher) : TaskScheduler
    {
        /// <summary>
        /// Every queued task is posted to the dispatcher, so a continuation captured under this
        /// scheduler runs where the renderer allows it.
        /// </summary>
        protected override void QueueTask(Task task) => dispatcher.InvokeAsync(() => TryExecuteTask(task));
        /// <summary>
        /// Refusing inline execution keeps every task on the dispatcher, even when it is started
        /// from another thread.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool wasQueued) => false;
        /// <summary>
        /// Returning null means the scheduler offers no list of pending tasks.
        /// </summary>
        protected override IEnumerable<Task>? GetScheduledTasks() => null;
    }

    /// <summary>Types into the typeahead and reads its hits once the first is the one expected.</summary>
    private List<string> Hits(IRenderedComponent<SearchPodSearch> page, string term, string first)
    {
        // The input event is raised from a task on DispatcherScheduler, so that scheduler is
        // current when the typeahead sets its timer. Wait blocks only until the event has been
        // raised.
        Task.Factory.StartNew(() => page.Find("input[type=search]").Input(term), CancellationToken.None, TaskCreationOptions.None,
            new DispatcherScheduler(Renderer.Dispatcher)).Wait();
        // An earlier search's hits may still be shown, so the test waits until the first hit is
        // the expected one before it reads the list.
        page.WaitForAssertion(() => Assert.Equal(first, page.FindAll("ul.search-hits li").FirstOrDefault()?.TextContent));
        return page.FindAll("ul.search-hits li").Select(li => li.TextContent).ToList();
    }

    /// <summary>
    /// Raises a change event with the given value on the first element that matches the selector,
    /// on the dispatcher.
    /// </summary>
    private static Task Choose<T>(IRenderedComponent<T> page, string select, string value) where T : IComponent =>
        page.InvokeAsync(() => page.Find(select).Change(value));

    [Fact]
    public async Task Search_FiltersTypeaheadSortingAndPaging_FollowTheUrl()
    {
        // Unlike the top list, this test signs in first.
        await SignIn();
        Navigation.NavigateTo("/poddindex/search?week=49&year=2026");
        var page = Render<SearchPodSearch>();
        page.WaitForAssertion(() => Assert.Equal(Week49, Names(page)));

        Assert.Equal(new[] { "Morgonpodden (Podcast)", "Brottsplatsen (Podcast)", "Vetenskapsfredag (Podcast)", "Löparpodden (Podcast)", "Poddfabriken (Distributör)", "Skrattfabriken (Publicist)" },
            Hits(page, "en", "Morgonpodden (Podcast)"));
        // Clicking a publicist hit navigates to its network page; the Network component is then
        // rendered directly with that Id, as the router would do.
        await page.InvokeAsync(() => page.FindAll("ul.search-hits li").First(li => li.TextContent == "Skrattfabriken (Publicist)").Click());
        Assert.Equal("/poddindex/network/7a1b2c3d-0003-4b00-8000-000000000003", LastNavigation);
        var network = Render<Network>(p => p.Add(n => n.Id, new Guid("7a1b2c3d-0003-4b00-8000-000000000003")));
        network.WaitForAssertion(() => Assert.Equal(new[] { "Skratta lagom" }, Names(network)));
        Assert.Contains("Skrattfabriken gör humorpoddar.", network.Markup);
        // A term with no matches yields a single "Inga träffar" entry, and clicking it navigates
        // back to a search address.
        Assert.Equal(new[] { "Inga träffar" }, Hits(page, "zzzz", "Inga träffar"));
        await page.InvokeAsync(() => page.Find("ul.search-hits li").Click());
        Assert.StartsWith("/poddindex/search?", LastNavigation);

        // Supplier, podcast, week, year and publicist: each writes the URL, which the page loads.
        await Choose(page, "#supplier-filter", Poddfabriken.ToString());
        // The chosen filter appears as supplierid in the new URL, and only navigating there
        // reloads the list.
        Assert.Contains($"supplierid={Poddfabriken}", LastNavigation);
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Equal(new[] { "Sportsnack", "Brottsplatsen" }, Names(page)));
        // Once a supplier is chosen, the publisher and podcast selects offer only the enabled
        // options that belong to it.
        Assert.Equal(new[] { "Berättarhuset" }, page.FindAll("#publisher-filter option:not([disabled])").Select(o => o.TextContent));
        Assert.Equal(new[] { "Brottsplatsen", "Sportsnack" }, page.FindAll("#podcast-filter option:not([disabled])").Select(o => o.TextContent));
        await Choose(page, "#podcast-filter", Brottsplatsen.ToString());
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Equal(new[] { "Brottsplatsen" }, Names(page)));
        // With a single podcast chosen, the supplier select and the search box are disabled.
        Assert.True(page.Find("#supplier-filter").HasAttribute("disabled"));
        Assert.True(page.Find("input[type=search]").HasAttribute("disabled"));
        // The "#tools" select sets the week; the figure shown for week 46 then comes from that
        // week's data.
        await Choose(page, "#tools", "46");
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Contains($"{89047:n0}", page.Find("tbody tr").TextContent));
        Assert.Equal("År 2026 vecka 46", page.FindAll("h1").Last().TextContent);
        await Choose(page, "#year-filter", "2025");
        Navigation.NavigateTo(LastNavigation);
        // The year 2025 has no rows, so the table body empties.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll("tbody tr")));
        Navigation.NavigateTo("/poddindex/search?week=49&year=2026");
        page.WaitForAssertion(() => Assert.Equal(Week49, Names(page)));
        await Choose(page, "#publisher-filter", "7a1b2c3d-0002-4b00-8000-000000000002");
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Equal(new[] { "Historiska samtal" }, Names(page)));

        Navigation.NavigateTo("/poddindex/search?week=49&year=2026&size=3");
        page.WaitForAssertion(() => Assert.Equal(Week49[..3], Names(page)));
        await page.InvokeAsync(() => page.FindAll("th").First(th => th.TextContent.Trim() == "Podcast").Click());
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Equal(Week49.Order().Take(3), Names(page)));
        await page.InvokeAsync(() => page.FindAll("th").First(th => th.TextContent.Trim() == "Podcast").Click());
        // A second click on the same header flips the direction, and the sort and its direction
        // are written into the URL.
        Assert.Contains("sort=podcastname&direction=desc", LastNavigation);
        Navigation.NavigateTo(LastNavigation);
        page.WaitForAssertion(() => Assert.Equal(Week49.OrderDescending().Take(3), Names(page)));
        Navigation.NavigateTo(page.FindAll("ul.paginate a").First(a => a.TextContent == "2").GetAttribute("href")!);
        page.WaitForAssertion(() => Assert.Equal(Week49.OrderDescending().Skip(3).Take(3), Names(page)));
        // The active page link must follow the page number in the address.
        Assert.Equal("2", page.Find("ul.paginate a.active").TextContent);
    }

    [Fact]
    public async Task SupplierPodcastAndNetworkPages_ShowDetailsAndTheChosenWeeks_AndTheSupplierExportsCsv()
    {
        await SignIn();
        Navigation.NavigateTo($"/poddindex/supplier/{Poddfabriken}");
        var supplier = Render<Supplier>(p => p.Add(s => s.Id, Poddfabriken));
        // The supplier page draws two charts for the current week; their order of values is fixed
        // by these assertions.
        Assert.Equal(new[] { "2026 v49: 131182", "2026 v49: 265471" }, Charts(0, 2));
        Assert.Equal("https://www.poddfabriken.example", supplier.Find("aside a").GetAttribute("href"));
        Assert.Contains("Poddfabriken distribuerar och säljer reklam i svenska poddar.", supplier.Find("aside").TextContent);
        await Choose(supplier, "#from_week", "46");
        await Choose(supplier, "#to_year", "2026");
        await Choose(supplier, "#to_week", "48");
        await Press(supplier, "Visa");
        // After Visa the range from week 46 to 2026 week 48 draws two new charts; Charts(2, 2)
        // skips the first pair.
        Assert.Equal(new[] { "2026 v46,2026 v47,2026 v48: 139040,116660,116389", "2026 v46,2026 v47,2026 v48: 334188,249887,279394" }, Charts(2, 2));
        await Press(supplier, "Filtrerade");
        // Filtered export: two podcasts across three weeks give six rows, each a week and name
        // pair from the chosen range.
        supplier.WaitForAssertion(() => Assert.Equal(6, Csv().Count));
        Assert.All(Csv(), row => Assert.Contains($"{row[2]} {row[5]}", new[] { "46 Brottsplatsen", "47 Brottsplatsen", "48 Brottsplatsen", "46 Sportsnack", "47 Sportsnack", "48 Sportsnack" }));
        await Press(supplier, "Total");
        // The Total export has one row per week with the total in column 6. It also includes week
        // 49, outside the chosen range.
        supplier.WaitForAssertion(() => Assert.Equal(new[] { "46 139040", "47 116660", "48 116389", "49 131182" }, Csv().Select(row => $"{row[2]} {row[6]}")));

        var podcast = Render<Podcast>(p => p.Add(s => s.Id, Brottsplatsen));
        // The aside lists the title, genre, distributor and publisher first, and the first four of
        // these elements are compared.
        podcast.WaitForAssertion(() => Assert.Contains("Första avsnitt: 2026 v.47", podcast.Markup));
        Assert.Equal(new[] { "Brottsplatsen", "Genre: True crime", "Distributör: Poddfabriken", "Publicist: Berättarhuset" },
            podcast.FindAll("aside h1, aside .card--large-row").Take(4).Select(e => e.TextContent.Trim()));
        Assert.EndsWith($"poddindex/supplier/{Poddfabriken}", podcast.Find("aside a").GetAttribute("href"));
        Assert.Equal(new[] { "Fallet i skogen", "Vittnet som försvann", "Det sista samtalet" }, podcast.FindAll("table tr td:nth-child(2)").Select(td => td.TextContent));
        // The supplier's four charts come first, so the podcast's charts start at index 4.
        Assert.Equal(new[] { "2026 v49: 82229", "2026 v49: 135874" }, Charts(4, 2));
        // The second to fourth selects set from-week, to-year and to-week, in the same order as
        // the ids on the supplier page.
        await Choose(podcast, "select:nth-of-type(2)", "46");
        await Choose(podcast, "select:nth-of-type(3)", "2026");
        await Choose(podcast, "select:nth-of-type(4)", "47");
        await Press(podcast, "Visa");
        // Weeks 46 and 47 each give one point on each of the two charts.
        Assert.Equal(new[] { "2026 v46,2026 v47: 89047,69895", "2026 v46,2026 v47: 207748,139449" }, Charts(6, 2));

        var network = Render<Network>(p => p.Add(s => s.Id, Berattarhuset));
        network.WaitForAssertion(() => Assert.Equal(new[] { "Brottsplatsen", "Sportsnack" }, Names(network)));
        Assert.Contains("Berättarhuset producerar dokumentära poddar.", network.Find("aside").TextContent);
        await Choose(network, "select:nth-of-type(2)", "46");
        await Choose(network, "select:nth-of-type(3)", "2026");
        await Choose(network, "select:nth-of-type(4)", "47");
        await Press(network, "Visa");
        // The first body row is skipped. Column 0 holds the podcast name and column 3 the week, so
        // the table shows every podcast for each week in the range.
        network.WaitForAssertion(() => Assert.Equal(new[] { "Brottsplatsen 46", "Brottsplatsen 47", "Sportsnack 46", "Sportsnack 47" },
            network.FindAll("tbody tr").Skip(1).Select(tr => $"{tr.Children[0].TextContent} {tr.Children[3].TextContent}")));
        // The filtered export holds every week of the range, as the table does.
        await Press(network, "Exportera filtrerade");
        // The CSV is sorted before comparing because its row order is not the table's.
        network.WaitForAssertion(() => Assert.Equal(new[] { "46 Brottsplatsen", "46 Sportsnack", "47 Brottsplatsen", "47 Sportsnack" },
            Csv().Select(row => $"{row[2]} {row[5]}").Order()));

        // Moving on to another supplier reloads the page for it.
        supplier.Render(p => p.Add(s => s.Id, NordmediaLjud));
        Navigation.NavigateTo($"/poddindex/supplier/{NordmediaLjud}");
        supplier.WaitForAssertion(() => Assert.Contains("Nordmedia Ljud ger ut poddar om ekonomi och sport.", supplier.Find("aside").TextContent));
    }

    [Fact]
    public async Task News_ListPagesThroughTheItems_AndASingleItemShowsItsTextBesideTheLatest()
    {
        await SignIn();
        // Page size 2 with index 6. Three page links mean five or six news items.
        Navigation.NavigateTo("/poddindex/news?page=1&size=2&indexes=6");
        var news = Render<News>();
        news.WaitForAssertion(() => Assert.Equal(new[] { "Publicering vecka 49", "Ny publicist: Skrattfabriken" }, news.FindAll(".pod--news h2 a").Select(a => a.TextContent)));
        Assert.Equal(new[] { "1", "2", "3" }, news.FindAll("ul.paginate li:not(.paginate-arrow) a").Select(a => a.TextContent.Trim()));
        // The news list shows the five suppliers' total reach cards beside the items.
        Assert.Equal(5, news.FindAll(".card--large-header").Count(h => h.TextContent.EndsWith("total räckvidd")));
        Navigation.NavigateTo(news.FindAll("ul.paginate a").First(a => a.TextContent.Trim() == "2").GetAttribute("href")!);
        news.WaitForAssertion(() => Assert.Equal(new[] { "Så mäts teknisk medieräckvidd", "Löparpodden med i listorna" }, news.FindAll(".pod--news h2 a").Select(a => a.TextContent)));
        Assert.Equal("2", news.Find("ul.paginate a.active").TextContent.Trim());

        var id = new Guid("d0c739bc-5260-452c-8bc1-886c3a2581ff");
        Navigation.NavigateTo($"/poddindex/news/{id}");
        var single = Render<NewsSingle>(p => p.Add(s => s.Id, id));
        single.WaitForAssertion(() => Assert.Equal("Publicering vecka 49", single.Find("h1").TextContent));
        Assert.Equal(new[] { "På grund av tekniska problem publicerades siffrorna för vecka 49 något senare än vanligt.", "Alla plattformar finns nu med i listorna." },
            single.FindAll(".pod--news-single p").Select(p => p.TextContent));
        // The image is loaded from the news item's image endpoint, built from its Id.
        Assert.EndsWith($"podcast/v1/news/{id}/image", single.Find(".pod--news-single img").GetAttribute("src"));
        Assert.Equal(3, single.FindAll("aside .pod--news").Count);
        // The "more" link returns to the list at page 1 with size 10.
        Assert.Equal("poddindex/news?page=1&size=10&indexes=6", single.Find(".pod--news-more a").GetAttribute("href"));
    }

    [Fact]
    public async Task FaqAboutAndTheEmbeddedRanking_AndItsTestFrame()
    {
        // These pages render without signing in or navigating first.
        Assert.Equal("FAQ", Render<Faq>().Find("h1").TextContent);
        var about = Render<About>();
        Assert.Equal("Om Poddindex", about.Find("h1").TextContent);
        Assert.Equal(3, about.FindAll(".pod--news").Count);

        Navigation.NavigateTo("/poddindex/sr?size=3");
        var ranking = Render<SRIFrame>();
        ranking.WaitForAssertion(() => Assert.Equal(Week49[..3], Names(ranking)));
        Settle(ranking);
        // Every link in the embedded ranking opens in a new window.
        Assert.All(ranking.FindAll("tbody a"), a => Assert.Equal("_blank", a.GetAttribute("target")));
        var second = ranking.FindAll("ul.paginate a").First(a => a.TextContent == "2").GetAttribute("href")!;
        // The pager's href is resolved against the base URI, so a relative href becomes a path and
        // query that the navigation manager accepts.
        Navigation.NavigateTo(new Uri(new Uri(Navigation.BaseUri), second).PathAndQuery);
        Assert.StartsWith("/poddindex/sr?page=2", new Uri(Navigation.Uri).PathAndQuery);
        ranking.WaitForAssertion(() => Assert.Equal(Week49[3..6], Names(ranking)));
        // A search term with no matches leaves the ranking table empty.
        Navigation.NavigateTo("/poddindex/sr?searchterm=zzzz");
        ranking.WaitForAssertion(() => Assert.Empty(ranking.FindAll("tbody tr")));

        Assert.Equal("https://radio.partner.example/", Render<SRIFrameTest>().Find("iframe").GetAttribute("src"));
    }

    [Fact]
    public void QueryAsObject_MatchesQueryNamesWhateverTheirCase_AndFilterQueriesFallBackToDefaults()
    {
        // Query names in mixed case (SUPPLIERID, Page) must still bind. "flag" has no value, and
        // "size=all" is not a number.
        Navigation.NavigateTo($"/poddindex/search?SUPPLIERID={Poddfabriken}&searchterm=podd&Page=2&size=all&direction=ASC&flag");
        var query = Navigation.QueryAsObject<PodFilterQuery>();
        Assert.Equal((Poddfabriken.ToString(), "podd", "2", "all"), (query.Supplierid, query.SearchTerm, query.Page, query.Size));
        var request = query.ToApiModel();
        // Size "all" becomes 20, "ASC" parses as Asc, and an absent week gives a null FromWeek.
        Assert.Equal((Poddfabriken, 20, 2, "Asc", null), (request.SupplierId, request.Size, request.Page, request.SortDirection.ToString(), request.FromWeek));
        var news = new PodNewsFilterQuery { Size = "x", Indexes = "6" }.ToApiModel();
        // A size that is not a number falls back to 10, and a missing page falls back to 1.
        Assert.Equal((10, 1, 6), (news.Size, news.Page, news.Indexes));
    }

    [Fact]
    public async Task PodService_ReadsTheFeed_AndAnUnknownPodcastShowsAnEmptyPage()
    {
        await SignIn();
        // The view model is read from the service directly, without rendering a page.
        var vm = (await Services.GetRequiredService<IPodService>().GetPodVM(new FilterRadio { Id = new Guid("6f1a2b3c-0001-4a00-9000-000000000001") }))!;
        Assert.Equal(("Morgonpodden är en podd om nyheter. Nytt avsnitt varje vecka.", "https://bild.podd.example/cover/1001.png", "https://morgonpodden.podd.example/"),
            (vm.Description, vm.CoverSrc, vm.Website));
        Assert.Equal((2026, 47, 2026, 49), (vm.StartYear, vm.StartWeek, vm.UpdateYear, vm.UpdateWeek));
        // Only the part of each thumbnail path from "cover/" on is compared, so the host is
        // ignored.
        Assert.Equal(new[] { "30:00 cover/1001-1.png", "37:13 cover/1001.png", "44:26 cover/1001.png" },
            vm.EpisodeTableRows.Select(e => $"{e.Length} {e.ThumbnailSrc[(e.ThumbnailSrc.IndexOf("cover/"))..]}"));

        // A random Id matches no podcast; the page still renders its buttons but no detail cards.
        var podcast = Render<Podcast>(p => p.Add(s => s.Id, Guid.NewGuid()));
        podcast.WaitForAssertion(() => Assert.NotEmpty(podcast.FindAll("button")));
        Assert.Empty(podcast.FindAll(".card--large"));
    }
}
