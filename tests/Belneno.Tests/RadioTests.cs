/*
 * Tests the radio station list and the station pages with bUnit. The list's table is checked
 * against the stations/rows API for each metric button, year and week. The station page's chart is
 * read back from the last config sent to loadChart. Shown parses each row into a station name and
 * a value in the current culture. Chart serializes the config with web defaults so its keys read
 * in camelCase. The list tests render Radio alone, while the station, definitions and about pages
 * are rendered through App after navigating.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Belneno.Web;
using Belneno.Web.Pages.Radio;
using Bunit;
using Xunit;

namespace Belneno.Tests;

public class RadioTests : ClientTest
{
    /// <summary>
    /// RadioTotal's row is the only one expected under the Lyssnartid Alla metric. The other ids
    /// appear in links and hrefs.
    /// </summary>
    private const string RadioTotal = "9629124e-3139-4b8a-aaa3-b75e6cd2e924", SrTotal = "3f1c7a52-5e0b-4f0e-9a51-1d2b3c4d5e09",
        P1 = "3f1c7a52-5e0b-4f0e-9a51-1d2b3c4d5e02";

    public RadioTests(StandIn api) : base(api)
    {
    }

    /// <summary>Station name and the figure in its value cell, in table order.</summary>
    private static List<(string, decimal)> Shown(IRenderedComponent<Radio> page) =>
        page.FindAll("tbody tr[role=row]").Select(tr => (tr.QuerySelector("a")!.TextContent,
            decimal.Parse(tr.QuerySelector("td.text-right")!.TextContent.Replace("%", "").Trim(), NumberStyles.Number, CultureInfo.CurrentCulture))).ToList();

    /// <summary>Labels and datasets (year, values) of the config last handed to loadChart.</summary>
    private (string[] Labels, List<(string, decimal?[])> Sets) Chart()
    {
        // The last loadChart call holds the current chart after a redraw. Web defaults give
        // camelCase keys, and a week with no figure stays null in the values.
        var config = JsonSerializer.SerializeToNode(JSInterop.Invocations.Last(i => i.Identifier == "loadChart").Arguments[1],
            new JsonSerializerOptions(JsonSerializerDefaults.Web))!["data"]!;
        return (config["labels"]!.AsArray().Select(l => (string)l!).ToArray(),
            config["datasets"]!.AsArray().Select(d => ((string)d!["label"]!, d["data"]!.AsArray().Select(v => (decimal?)v).ToArray())).ToList());
    }

    [Fact]
    public async Task StationList_YearAndWeekChooseTheTable_EachMetricButtonShowsItsMetric_SortingAndTypeDividers()
    {
        // Signed out: the radio pages are open to every visitor.
        Navigation.NavigateTo("/radio");
        var page = Render<Radio>();
        // The first render's heading is awaited before any filter changes.
        page.WaitForAssertion(() => Assert.Equal("2026 vecka 49 - Daglig rv %", page.Find("h1").TextContent));

        page.Find("#year-filter").Change("2025");
        page.WaitForAssertion(() => Assert.Equal("2025 vecka 49 - Daglig rv %", page.Find("h1").TextContent));
        page.Find("#tools").Change("47");
        page.WaitForAssertion(() => Assert.Equal("2025 vecka 47 - Daglig rv %", page.Find("h1").TextContent));
        // Each filter change re-titles the page and writes filter, year and week into the URL.
        Assert.EndsWith("/radio?filter=1&year=2025&week=47", Navigation.Uri);
        Assert.Equal(new[] { "P1", "Bauer Media Total", "Mix Megapol" },
            page.FindAll("tr.table-divider a").Select(a => a.TextContent));

        // Expected figures come from the API for the same year and week.
        var rows = (await Http.GetFromJsonAsync<JsonNode>("stations/rows?FromYear=2025&FromWeek=47"))!["items"]!.AsArray();
        // Each tuple names the button, its JSON field and whether the value is a fraction shown as
        // a percentage.
        foreach (var (name, field, percent) in new[] { ("Daglig rv 000", "reachDay", false), ("Vecko rv %", "reachWeekPct", true),
            ("Lyssnartid lyssnare (minuter)", "minutesByListeners", false), ("Lyssnartid Alla", "minutesByAll", false),
            ("Marknadsandel Total", "shareTotal", true), ("Marknadsandel KR", "shareCommercial", true), ("Daglig rv %", "reachDayPct", true) })
        {
            page.FindAll("button.view-ungroup").First(b => b.TextContent == name).Click();
            // The second header link names the chosen metric.
            page.WaitForAssertion(() => Assert.Equal(name, page.FindAll("thead a")[1].TextContent));
            Assert.Equal("true", page.FindAll("button.view-ungroup").First(b => b.TextContent == name).GetAttribute("aria-pressed"));
            // Lyssnartid Alla keeps only the total row, and Marknadsandel KR keeps only commercial
            // stations. A missing value counts as 0. Percentages are multiplied by 100 and rounded
            // to one decimal away from zero (0.2645 → 26.45 → 26.5), while other figures round to
            // whole numbers.
            var expected = rows.Where(r => name switch
                {
                    "Lyssnartid Alla" => (string)r!["stationId"]! == RadioTotal,
                    "Marknadsandel KR" => (bool)r!["commercial"]!,
                    _ => true,
                })
                .Select(r => ((string)r!["stationName"]!, Math.Round(((decimal?)r[field] ?? 0) * (percent ? 100 : 1), percent ? 1 : 0, MidpointRounding.AwayFromZero)))
                .ToList();
            Assert.Equal(expected, Shown(page));
        }

        // The first header sorts by name ascending and a second click reverses it. The second
        // header sorts by value ascending, and sorted views drop the type dividers.
        page.FindAll("thead a")[0].Click();
        var names = Shown(page).Select(r => r.Item1).ToList();
        Assert.Equal(names.OrderBy(n => n), names);
        page.FindAll("thead a")[0].Click();
        Assert.Equal(names.AsEnumerable().Reverse(), Shown(page).Select(r => r.Item1));
        page.FindAll("thead a")[1].Click();
        var values = Shown(page).Select(r => r.Item2).ToList();
        Assert.Equal(values.Order(), values);
        Assert.Empty(page.FindAll("tr.table-divider"));
    }

    [Fact]
    public async Task StationList_AYearWithoutWeekIsSentAsWeekZero_AndShowsNoData()
    {
        await SignIn();
        // A year without a week is sent as week 0, which has no rows, so the table shows its
        // no-data cell.
        Navigation.NavigateTo("/radio?filter=7&year=2025");
        var page = Render<Radio>();
        page.WaitForAssertion(() => Assert.Equal("2025 vecka 0 - Marknadsandel KR", page.Find("h1").TextContent));
        Assert.Equal("No data.", page.Find("tbody td").TextContent);
    }

    [Fact]
    public async Task StationPage_FromAndToYear_ChartOneLinePerYearOfTheChosenMetric_AndDetailsWithParent()
    {
        await SignIn();
        Navigation.NavigateTo("/radio?filter=3&year=2025&week=48");
        var list = Render<Radio>();
        list.WaitForAssertion(() => Assert.Equal("2025 vecka 48 - Vecko rv %", list.Find("h1").TextContent));
        // Each list link carries the station id, the metric and the year.
        var href = list.FindAll("tbody a").First(a => a.TextContent == "P1").GetAttribute("href");
        Assert.Equal($"radio/{P1}/3?year=2025", href);
        await DisposeComponentsAsync();

        // The leading slash turns the relative href into an absolute path for navigation.
        Navigation.NavigateTo("/" + href);
        var app = Render<App>();
        app.WaitForAssertion(() => Assert.Equal(new[] { "V46", "V47", "V48", "V49" }, Chart().Labels));
        Assert.Equal("Vecko rv %", app.Find(".header--left").TextContent);
        // With from and to both at the link's year, the chart has one dataset.
        Assert.Equal(new[] { ("2025", new decimal?[] { 26.0m, 26.5m, 27.1m, 26.8m }) }, Chart().Sets);
        var aside = app.Find("aside");
        Assert.Contains("P1", aside.QuerySelector(".card--large-row span")!.TextContent);
        Assert.Equal("https://radio.example/p1", aside.QuerySelector("a[target=_blank]")!.GetAttribute("href"));
        Assert.Contains("Sveriges Radios kanal för samhälle", aside.TextContent);
        // The parent row links to the parent station's page with the same metric, and the parent's
        // logo heads the page.
        var parent = aside.QuerySelectorAll(".card--large-row").Single(r => r.TextContent.Contains("Radiobolag")).QuerySelector("a")!;
        Assert.Equal(("Sveriges Radio Total", $"/radio/{SrTotal}/3"), (parent.TextContent, parent.GetAttribute("href")));
        Assert.Equal("Sveriges Radio Total", app.Find(".overview--brand img").GetAttribute("alt"));
        Assert.EndsWith($"stations/{SrTotal}/logo", app.Find(".overview--brand img").GetAttribute("src"));

        // Widening the range to a later year destroys the old charts and draws one dataset per
        // year. A week missing in the later year is null, not zero.
        app.Find("#to_year").Change("2026");
        app.WaitForAssertion(() => Assert.Equal(2, Chart().Sets.Count));
        JSInterop.VerifyInvoke("destroyCharts");
        Assert.Equal(new[] { "V46", "V47", "V48", "V49" }, Chart().Labels);
        Assert.Equal(new decimal?[] { null, 26.3m, 26.5m, 28.0m }, Chart().Sets.Single(s => s.Item1 == "2026").Item2);
    }

    [Fact]
    public async Task StationPage_DefaultsToThisYearAndDailyReach_FromAfterToEmptiesTheChart_NoParentNoCompanyRow()
    {
        await SignIn();
        // With no year in the URL the page selects this year, so the test reads the clock.
        var year = DateTime.Now.Year;
        Navigation.NavigateTo($"/radio/{RadioTotal}/9");
        var app = Render<App>();
        app.WaitForAssertion(() => Assert.Contains("Radio Total", app.Find("aside").TextContent));
        Assert.Equal("Daglig rv %", app.Find(".header--left").TextContent);
        Assert.Equal(year.ToString(), app.Find("#from_year option[selected]").TextContent);
        Assert.Equal(year.ToString(), app.Find("#to_year option[selected]").TextContent);
        var stored = (await Http.GetFromJsonAsync<JsonNode>($"stations/rows?FromYear={year}&StationId={RadioTotal}"))!["items"]!.AsArray();
        // Expects a dataset only when the API holds rows for this year, so the test passes on any
        // date.
        app.WaitForAssertion(() => Assert.Equal(stored.Count > 0 ? new[] { year.ToString() } : [], Chart().Sets.Select(s => s.Item1)));
        Assert.DoesNotContain("Radiobolag", app.Find("aside").TextContent);
        Assert.Empty(app.FindAll(".overview--brand img"));

        // A from year after the to year leaves the chart with no labels and no datasets.
        app.Find("#from_year").Change((year + 1).ToString());
        app.WaitForAssertion(() => Assert.Empty(Chart().Sets));
        Assert.Empty(Chart().Labels);
    }

    [Fact]
    public void DefinitionsAndAbout_RenderInTheRadioLayout_WithoutSigningIn()
    {
        // No sign-in is done here. One App renders both pages, the second after navigation alone.
        Navigation.NavigateTo("/radio-definitions");
        var app = Render<App>();
        app.WaitForAssertion(() => Assert.Equal("Definitioner", app.Find("h1").TextContent));
        Assert.Contains("2023-07-01 - till nuvarande datum = 8 491 000", app.Markup);
        Assert.NotNull(app.Find(".breadcrumbs a[href='/radio']"));
        Assert.NotNull(app.Find("header.page-header"));

        Navigation.NavigateTo("/radio-about");
        app.WaitForAssertion(() => Assert.Equal("Om Radiolyssning", app.Find("h1").TextContent));
        Assert.Equal("/radio", app.FindAll("a").Single(a => a.TextContent == "här").GetAttribute("href"));
        Assert.NotNull(app.Find(".breadcrumbs a[href='/radio']"));
    }
}
