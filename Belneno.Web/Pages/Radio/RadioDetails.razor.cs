/*
 * Renders a details page for one station, identified by the route Guid, with a year-range filter,
 * a weekly line chart of one selected metric, and a side card showing the station image, name,
 * link, parent and description. On initialization it turns the route's filter id into a metric
 * name, takes an optional year from the query string, loads the details and then builds the chart.
 * GetChart fetches one year at a time and turns each weekly row into a rounded datapoint for the
 * active metric. It pads every year with null points for weeks seen in any other year, then hands
 * labels and datasets to the chart component. Changing either year select reruns GetChart with
 * rebuild set, which clears existing charts through JavaScript before drawing again.
 */
using Belneno.Shared.Models;
using Belneno.Web.Extensions;
using Belneno.Shared.Models.Radio.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Belneno.Web.Services;
using Belneno.Web.Models;
using Belneno.Web.Shared;
using Microsoft.JSInterop;
using System;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using Belneno.Web.Enums;

namespace Belneno.Web.Pages.Radio;

/// <summary>
/// Because [AllowAnonymous] is also present, the page can be reached without signing in despite
/// [Authorize].
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(RadioDetailsLayout))]
[Route("/radio/{id:guid}")]
[Route("/radio/{id:guid}/{activeFilterId:int}")]
public class RadioDetails : RadioComponent
{
    [Inject]
    private AppSettings AppSettings { get; set; } = default!;

    [Inject]
    private IRadioService RadioService { get; set; } = default!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    /// <summary>
    /// Holds the most recent single-year page fetched by GetChart; each loop iteration there
    /// replaces it.
    /// </summary>
    private PagedResult<StationTargetRowResult>? results = null;
    /// <summary>
    /// Both year filters start at the current year, so the first chart covers one year unless the
    /// query string sets another.
    /// </summary>
    private int filterFromYear = DateTime.Now.Year;
    private int filterToYear = DateTime.Now.Year;
    private StationDetailedResult? details;

    [Parameter]
    public Guid id { get; set; }

    [Parameter]
    public int activeFilterId { get; set; }
    /// <summary>
    /// Display name of the metric. It is used both as the chart card's title and as the switch key
    /// in GetChart, so it must match one of the case labels there exactly or no points are
    /// produced.
    /// </summary>
    public string activeFilter { get; set; } = default!;

    /// <summary>
    /// Keyed by week number, so labels come out in ascending week order and a week seen in several
    /// years yields one label.
    /// </summary>
    SortedList<int, string>? labelsList = default!;
    private string[] labels = default!;

    LineChartData<decimal?> chartData = default!;

    List<RadioLineChartDatapoint> chartDataPoints = new List<RadioLineChartDatapoint>();

    /// <summary>
    /// Assigned by the component reference capture in BuildRenderTree; the chart calls at the end
    /// of GetChart need it to be set.
    /// </summary>
    private LineChart<decimal?> reachLineChart = default!;

    List<StationTargetRowResult> sortedResults = default!;

    /// <summary>
    /// Builds the logo address from the configured API base URL, which must end with a slash
    /// because none is inserted before "stations".
    /// </summary>
    private string LogoUrl(Guid stationId) => $"{AppSettings.ClientConfigurations.Api.BaseUrl}stations/{stationId}/logo";

    /// <summary>
    /// Uses details with the null-forgiving operator; it is only read inside the branch where
    /// details has been checked for null.
    /// </summary>
    private string ImageUrl => $"{AppSettings.ClientConfigurations.Api.BaseUrl}stations/{details!.Id}/image";

    /// <summary>
    /// Sequence numbers must stay fixed literals per source position so the renderer can diff
    /// frames; the loops reuse the same numbers for every option they emit.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "overview-header d-flex justify-content-end sticky");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "overview--brand pl-45");
        // Header and aside both show a loading indicator until OnInitializedAsync has set details.
        if (details == null)
        {
            builder.OpenComponent<Loading>(4);
            builder.AddAttribute(5, "IsLoading", true);
            builder.CloseComponent();
        }
        else if (details.Parents.Count > 0)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "overview--brand-image card-light d-flex justify-content-center align-items-center");
            builder.OpenElement(8, "a");
            // Passing activeFilterId keeps the parent page on the metric currently shown here.
            builder.AddAttribute(9, "href", $"/radio/{details.Parents[0].Id}/{activeFilterId}");
            builder.AddAttribute(10, "target", "_blank");
            builder.OpenElement(11, "img");
            builder.AddAttribute(12, "src", LogoUrl(details.Parents[0].Id));
            builder.AddAttribute(13, "alt", details.Parents[0].Name);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(14, "\r\n");
        builder.AddMarkupContent(15, "<div class=\"breadcrumbs sticky d-flex justify-content-between align-items-center\"><ul class=\"d-flex\"><li><a href=\"/start\">Hem</a></li>\r\n        <li><a href=\"/radio\">Radio</a></li></ul></div>\r\n\r\n");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "overview-content d-flex justify-content-between");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "overview-content--main");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "layout-section");
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "index-filters d-flex flex-wrap align-items-center pt-3 mr-3 ml-3");

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "filter-from d-flex");
        builder.AddMarkupContent(26, "<span class=\"info-text align-self-center mr-1\">Från</span>\r\n                    ");
        builder.OpenElement(27, "select");
        builder.AddAttribute(28, "id", "from_year");
        builder.AddAttribute(29, "name", "from_year");
        builder.AddAttribute(30, "class", "mr-2");
        builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleFromYearChange));
        builder.OpenElement(32, "option");
        // A disabled option cannot be chosen, so every change event carries one of the year values
        // emitted by the loop.
        builder.AddAttribute(33, "disabled", "disabled");
        builder.AddAttribute(34, "value", "false");
        builder.AddMarkupContent(35, "Välj år...");
        builder.CloseElement();
        // Offers years from 2018 through the current year; if the query string set a year outside
        // that range, no option is marked selected.
        for (int year = 2018; year <= DateTime.Now.Year; year++)
        {
            builder.OpenElement(36, "option");
            builder.AddAttribute(37, "value", year);
            // Blazor leaves out a boolean attribute when its value is false, so only the option
            // equal to filterFromYear gets selected.
            builder.AddAttribute(38, "selected", filterFromYear == year);
            builder.AddContent(39, year);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(40, "\r\n                ");

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "filter-to d-flex");
        builder.AddMarkupContent(43, "<span class=\"info-text align-self-center mr-1\">Till</span>\r\n                    ");
        builder.OpenElement(44, "select");
        builder.AddAttribute(45, "id", "to_year");
        builder.AddAttribute(46, "name", "to_year");
        builder.AddAttribute(47, "class", "mr-2");
        // Same structure as the "from" select, but bound to filterToYear and HandleToYearChange.
        builder.AddAttribute(48, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleToYearChange));
        builder.OpenElement(49, "option");
        builder.AddAttribute(50, "disabled", "disabled");
        builder.AddAttribute(51, "value", "false");
        builder.AddMarkupContent(52, "Välj år...");
        builder.CloseElement();
        for (int year = 2018; year <= DateTime.Now.Year; year++)
        {
            builder.OpenElement(53, "option");
            builder.AddAttribute(54, "value", year);
            builder.AddAttribute(55, "selected", filterToYear == year);
            builder.AddContent(56, year);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(57, "\r\n        ");

        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "layout-section mt-5 mr-3 ml-3");
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "card--large card-light mt-5 mr-3 mb-5 ml-3");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "card--large-header d-flex justify-content-between");
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "header--left");
        // The card title shows the active metric name resolved in OnInitializedAsync.
        builder.AddContent(66, activeFilter);
        builder.CloseElement();
        builder.AddMarkupContent(67, "\r\n                    ");
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "header--right");
        builder.OpenComponent<Info>(70);
        builder.AddAttribute(71, "Class", "ml-3");
        builder.AddAttribute(72, "TextTemplate", (RenderFragment)(infoBuilder =>
        {
            infoBuilder.AddMarkupContent(73, "<h2>LYSSNARSIFFROR RADIO</h2>\r\n                                ");
            infoBuilder.AddMarkupContent(74, "<p>Radio mäts från augusti 2020 i en panel på 1550 dagligen rapporterande individer. Panellisterna bär en liten teknisk mätare som registrerar radioljud - vilken station som spelas, vid vilken tidpunkt och hur länge. Mätaren med namnet RateOnAir(c) är en liten manick stor som en stegräknare med vikten 58 gram. Förutom att registrera radioljud kartlägger mätaren även om den är i rörelse och bärs korrekt samt om den är i hemmet, utanför hemmet eller i bilen. På denna webbplats redovisar vi varje helgfri måndag officiella lyssnartal för föregående vecka. De företag som abonnerar på radiodata får daglig leverans av lyssnarsiffror på minutnivå för analys i särskilda programvaror.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(75, "<strong>DEFINITIONER:</strong>\r\n                                ");
            infoBuilder.AddMarkupContent(76, "<h3>DAGLIG RÄCKVIDD (TUSENTAL OCH PROCENT)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(77, "<p>Daglig räckvidd anger andelen lyssnare som en genomsnittlig dag har lyssnat på en radiokanal. Måttet anges i procent och tusental av befolkningen.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(78, "<h3>LYSSNARTID LYSSNARE (I MINUTER)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(79, "<p>Lyssnartiden (lyssnare) anger den genomsnittliga dagliga lyssnartid en specifik radiokanals lyssnare lägger på denna radiokanal. Måttet anges i minuter.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(80, "<h3>LYSSNARTID ALLA (I MINUTER)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(81, "<p>Lyssnartiden (alla) anger den genomsnittliga dagliga lyssnartiden för den svenska befolkningen. Måttet anges i minuter.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(82, "<h3>VECKORÄCKVIDD (I PROCENT)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(83, "<p>Veckoräckvidd anger andelen lyssnare som en genomsnittlig vecka har lyssnat på en radiokanal. Måttet anges i procent av befolkningen.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(84, "<h3>MARKNADSANDEL (I PROCENT)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(85, "<p>Marknadsandel anger en radiokanals andel av den totala lyssnartiden. Måttet anges i procent.</p>\r\n                                ");
            infoBuilder.AddMarkupContent(86, "<h3>MARKNADSANDEL KR (I PROCENT)</h3>\r\n                                ");
            infoBuilder.AddMarkupContent(87, "<p>Marknadsandel (Kommersiell Radio) anger en kommersiell lokalradiokanals andel av den totala lyssnartid som läggs på kommersiell lokalradio (KR). Måttet anges i procent.</p>");
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(88, "\r\n                ");
        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "card--large-content");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "card--large-row mt-4");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "chart--container width-100");
        // The chart is rendered empty; its labels and data arrive later through the reference
        // captured below.
        builder.OpenComponent<LineChart<decimal?>>(95);
        builder.AddAttribute(96, "YMaxTicksLimit", (int?)7);
        builder.AddAttribute(97, "YTickFormat", TickFormat.Thousands);
        builder.AddAttribute(98, "YBeginAtZero", (bool?)true);
        builder.AddAttribute(99, "XGridLine", false);
        builder.AddAttribute(100, "AspectRatio", 2.5);
        builder.AddAttribute(101, "Hover", Hover.Single);
        builder.AddAttribute(102, "Legend", Legend.Top);
        builder.AddAttribute(103, "ShowTooltips", true);
        // Stores the rendered chart instance so GetChart can push labels and datasets into it.
        builder.AddComponentReferenceCapture(104, value => reachLineChart = (LineChart<decimal?>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(105, "\r\n    ");

        builder.OpenElement(106, "aside");
        builder.AddAttribute(107, "class", "overview-content--aside");
        if (details == null)
        {
            builder.OpenComponent<Loading>(108);
            builder.AddAttribute(109, "IsLoading", true);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "card--large card-light mt-5 mb-5");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "card--large-content layout-row-margin");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "card--large-image");
            builder.OpenElement(116, "img");
            builder.AddAttribute(117, "src", ImageUrl);
            builder.AddAttribute(118, "alt", details.Name);
            // If the image fails to load, the handler clears itself so it cannot fire again and
            // hides the image's parent container.
            builder.AddAttribute(119, "onerror", "this.onerror=null; this.parentNode.style.display='none';");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(120, "\r\n                    ");
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "card--large-row");
            builder.OpenElement(123, "span");
            builder.AddContent(124, details.Name);
            builder.CloseElement();
            // The link appears only when LinkText is non-null; LinkUrl itself is not checked.
            if (details.LinkText != null)
            {
                builder.OpenElement(125, "a");
                builder.AddAttribute(126, "href", details.LinkUrl);
                builder.AddAttribute(127, "target", "_blank");
                builder.AddContent(128, details.LinkText);
                builder.CloseElement();
            }
            builder.CloseElement();
            if (details.Parents.Count() > 0)
            {
                builder.OpenElement(129, "div");
                builder.AddAttribute(130, "class", "card--large-row");
                builder.AddMarkupContent(131, "<span class=\"label\">Radiobolag</span>\r\n                            ");
                builder.OpenElement(132, "a");
                builder.AddAttribute(133, "href", $"/radio/{details.Parents[0].Id}/{activeFilterId}");
                builder.AddAttribute(134, "target", "_blank");
                builder.AddContent(135, details.Parents[0].Name);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            // The dark description card is left out entirely when Description is null.
            if (details.Description != null)
            {
                builder.OpenElement(136, "div");
                builder.AddAttribute(137, "class", "card--large card-dark mt-5 mb-5");
                builder.OpenElement(138, "div");
                builder.AddAttribute(139, "class", "card--large-content layout-row-margin");
                builder.OpenElement(140, "div");
                builder.AddAttribute(141, "class", "card--large-row");
                builder.OpenElement(142, "p");
                builder.AddContent(143, details.Description);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Rebuilds the chart for years fromYear through toYear inclusive; if fromYear is after toYear
    /// the loop does not run and the chart receives empty labels and data.
    /// </summary>
    private async Task GetChart(Guid id, int fromYear, int toYear, bool rebuild)
    {
        // Multiplier for the percentage metrics: a value of 0.1234 becomes 12.34 and then 12.3
        // after RoundValue with one decimal.
        var decimals = 100;

        if (results != null && results.Items != null)
        {
            results = null;
        }

        // Fresh collections each call, so points and labels from an earlier year range never carry
        // over.
        chartDataPoints = new List<RadioLineChartDatapoint>();
        labelsList = new SortedList<int, string>();
        
        for (int year = fromYear; year <= toYear; year++)
        {
            // One request per year, each asking for the range year to year, so a three-year range
            // makes three calls in sequence.
            results = await RadioService.GetChart(id, year, year);
            // Ordered by year and then week, so points are added in time order within each fetched
            // year.
            sortedResults = results.Items.OrderBy(result => result.Year).ThenBy(result => result.Week).ToList();
            foreach (var result in sortedResults)
            {
                if (!labelsList.ContainsKey(result.Week))
                {
                    // Labels look like "V" plus the week number, for example V7 for week 7.
                    labelsList.Add(result.Week, $"V{result.Week}");
                }

                // A name that matches no case adds no points, though its weeks are still added as
                // labels.
                switch (activeFilter)
                {
                    case "Daglig rv %":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.ReachDayPct * decimals, 1),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Daglig rv 000":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.ReachDay.HasValue ? (decimal?)result.ReachDay.Value : null, 0),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Vecko rv %":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.ReachWeekPct * decimals, 1),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Lyssnartid lyssnare (minuter)":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.MinutesByListeners, 0),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Lyssnartid Alla":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.MinutesByAll, 0),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Marknadsandel Total":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.ShareTotal * decimals, 1),
                            LabelSource = year.ToString()
                        });
                        break;
                    case "Marknadsandel KR":
                        chartDataPoints.Add(new RadioLineChartDatapoint
                        {
                            Year = result.Year,
                            Week = result.Week,
                            Value = RoundValue(result.ShareCommercial * decimals, 1),
                            LabelSource = year.ToString()
                        });
                        break;
                }
            }
        }

        // Pads each year to the full week set. For example, with 2020 covering weeks 33 to 53 and
        // 2021 covering weeks 1 to 52, the keys are 1 to 53; 2020 gets null points for weeks 1 to
        // 32 and 2021 gets one for week 53.
        chartDataPoints = ManipulateDataPoints(chartDataPoints, labelsList.Keys);

        // Labels follow the sorted week keys, matching the week order of the padded points.
        labels = labelsList.Values.ToArray();
        chartData = new(fill: false)
        {
            Datapoints = chartDataPoints
        };

        // On first load the datasets are added to the fresh chart; on year changes existing charts
        // are destroyed through the JavaScript function first and then rebuilt.
        if (rebuild)
        {
            await JSRuntime.InvokeVoidAsync("destroyCharts");
            await reachLineChart.RebuildLabelsDatasets(labels, chartData.Datasets);
        }
        else
        {
            await reachLineChart.AddLabelsDatasetsAndUpdate(labels, chartData.Datasets);
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // The base class maps the numeric route id to the metric name; an id of 0 from the first
        // route goes through the same lookup.
        activeFilter = GetFilterNameById(activeFilterId);
        System.Console.WriteLine("activeFilter: " + activeFilter);
        // set default, if activeFilter is missing
        if (string.IsNullOrEmpty(activeFilter)) {
            activeFilter = "Daglig rv %";
        }
        // A year in the query string narrows both filters to that single year. A non-numeric value
        // makes int.Parse throw, so initialization stops before the details load.
        var year = NavigationManager.QueryString("year");
        if (!string.IsNullOrEmpty(year))
        {
            var yearInt = int.Parse(year);
            filterFromYear = yearInt;
            filterToYear = yearInt;
        }

        // Details load before the chart, so the side card and header fill in while the weekly
        // requests are still running.
        details = await RadioService.GetDetails(id);
        System.Console.WriteLine("details.Description: " + details.Description);

        // rebuild is false here because the chart has had no datasets yet.
        await GetChart(id, filterFromYear, filterToYear, false);
    }

    /// <summary>
    /// Converts the file bytes to Base64 text and passes them, with name and content type, to the
    /// JavaScript "download" function.
    /// </summary>
    protected async Task DownloadFile(Belneno.Shared.Models.FileResult file)
    {
        await JSRuntime.InvokeVoidAsync("download", new
        {
            fileContents = Convert.ToBase64String(file.FileContents),
            fileName = file.FileDownloadName,
            contentType = file.ContentType
        });
    }

    /// <summary>
    /// Adds the input list's missing points in place and returns a new sorted list. Every year that
    /// has at least one point gets a null-valued point for each week in weekList it lacks; years
    /// with no points at all get none, so an empty input stays empty.
    /// </summary>
    private static List<RadioLineChartDatapoint> ManipulateDataPoints(IList<RadioLineChartDatapoint> radioLineChartDataPoints, IList<int> weekList)
    {
        var yearList = radioLineChartDataPoints.Select(x => x.Year).Distinct().ToList();
        foreach (var year in yearList)
        {
            // Except works as a set difference, so weeks present several times for a year are
            // still counted only once.
            var weekMissingDataList = weekList.Except(radioLineChartDataPoints.Where(x => x.Year == year).Select(x => x.Week)).ToList();
            foreach (var week in weekMissingDataList)
            {
                radioLineChartDataPoints.Add(new RadioLineChartDatapoint
                {
                    Year = year,
                    Week = week,
                    Value = null,
                    LabelSource = year.ToString()
                });
            }
        }

        // Sorting by year then week puts each padding point at its week's position within its
        // year.
        return radioLineChartDataPoints.OrderBy(x => x.Year).ThenBy(x => x.Week).ToList();
    }

    /// <summary>
    /// The option value is a year string, so int.Parse gets a number; the chart is then rebuilt for
    /// the new range.
    /// </summary>
    private async Task HandleFromYearChange(ChangeEventArgs e)
    {
        var value = e!.Value!.ToString();
        filterFromYear = int.Parse(value!);
        await GetChart(id, filterFromYear, filterToYear, true);
    }

    /// <summary>
    /// Same as HandleFromYearChange, but it updates the upper bound of the range.
    /// </summary>
    private async Task HandleToYearChange(ChangeEventArgs e)
    {
        var value = e!.Value!.ToString();
        filterToYear = int.Parse(value!);
        await GetChart(id, filterFromYear, filterToYear, true);
    }

    /// <summary>
    /// Null passes through unchanged. Otherwise midpoints round away from zero, so 12.35 with one
    /// decimal gives 12.4 and 2.5 with zero decimals gives 3.
    /// </summary>
    internal static decimal? RoundValue(decimal? value, int decimals)
    {
        if (!value.HasValue)
        {
            return null;
        }

        return Math.Round(value.Value, decimals, MidpointRounding.AwayFromZero);
    }
}
