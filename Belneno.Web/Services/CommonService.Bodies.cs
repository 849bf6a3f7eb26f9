/*
 * Builds the view models behind overview page bodies by fetching data through the `chart` and
 * `api` helpers and mapping the results into chart, table and link properties. Where a body needs
 * two independent results, both tasks are started first and awaited together with Task.WhenAll, so
 * the calls overlap and the later awaits only read finished results. GetCirculationBody is the
 * exception in ordering: its bar chart needs the audit type code, so the model must load before
 * the charts start. The private helpers build the request paths and turn API results into table
 * rows, heatmap nodes or links.
 */
using System.Globalization;
using System.Text;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public partial class CommonService : ServiceBase, ICommonService
{
    /// <summary>
    /// Refreshes one card of an existing basics view model in place, chosen by graphsToUpdate.Card;
    /// any card value not listed in the switch leaves the model untouched.
    /// </summary>
    public async Task UpdateDigitalBasicsGraphs(
        OverviewBodyRequest request,
        PlatformBasicsVM vm,
        UpdateTimeCard graphsToUpdate
    )
    {
        switch (graphsToUpdate.Card)
        {
            // Gender and age data load in parallel; the single gender result is mapped twice, with
            // true feeding the male doughnut and false the female one.
            case ChartCards.BasicsReach:
                var mediaChartModelRequest = chart.GetBasicsGenderChartData(request, false);
                var mediaAgeChartModelRequest = chart.GetBasicsAgeChart(request, false);

                await Task.WhenAll(mediaChartModelRequest, mediaAgeChartModelRequest);

                var mediaData = await mediaChartModelRequest;

                vm.MediaMaleDoughnutChart = chart.MapBasicsGenderChartData(mediaData, true);
                vm.MediaFemaleDoughnutChart = chart.MapBasicsGenderChartData(mediaData, false);
                vm.MediaAgeBarChart = await mediaAgeChartModelRequest;

                break;
            // Same as the unfiltered reach card but passes true to both chart calls and writes to
            // the Filtered properties, so the two card pairs can be refreshed independently.
            case ChartCards.BasicsReachFiltered:
                var filteredChartModelRequest = chart.GetBasicsGenderChartData(request, true);
                var filteredAgeChartModelRequest = chart.GetBasicsAgeChart(request, true);

                await Task.WhenAll(filteredChartModelRequest, filteredAgeChartModelRequest);

                var filteredMediaData = await filteredChartModelRequest;

                vm.FilteredMaleDoughnutChart = chart.MapBasicsGenderChartData(filteredMediaData, true);
                vm.FilteredFemaleDoughnutChart = chart.MapBasicsGenderChartData(filteredMediaData, false);
                vm.FilteredAgeBarChart = await filteredAgeChartModelRequest;

                break;
            case ChartCards.BasicsTopAdvertisers:
                var model = await chart.GetAdvertiserChartResult(request);

                vm.AdvertiserHBarChart = model;
                break;
            // The interest and spending cards have no dedicated query here; they rebuild a whole
            // basics model and copy across only the one table that changed.
            case ChartCards.Interest:
                var interestVm = await GetDigitalBasicsModel<PlatformBasicsVM>(request);

                vm.InterestTable = interestVm.InterestTable;
                break;
            case ChartCards.Spending:
                var spendingVm = await GetDigitalBasicsModel<PlatformBasicsVM>(request);

                vm.SpendingTable = spendingVm.SpendingTable;
                break;
        }
    }

    /// <summary>
    /// The model is loaded before the charts start because GetTsBarChart needs vm.AuditTypeCode;
    /// only the two chart calls run concurrently.
    /// </summary>
    public async Task<TViewModel> GetCirculationBody<TViewModel>(
        OverviewBodyRequest request
    ) where TViewModel : CirculationVM, new()
    {
        var vm = new TViewModel();

        vm = await GetCirculationModel<TViewModel>(request);

        var tsBarChartRequest = chart.GetTsBarChart(request, vm.AuditTypeCode);
        var subscriptionPieChartRequest = chart.GetSubscriptionPieChart(request);

        await Task.WhenAll(tsBarChartRequest, subscriptionPieChartRequest);

        var tsBarChart = await tsBarChartRequest;
        var subscriptionPieChart = await subscriptionPieChartRequest;
        vm.TsBarChart = tsBarChart;
        vm.SubscriptionPieChart = subscriptionPieChart;

        // The header defaults to the TS label and is replaced only on an exact, case-sensitive
        // match of one of the two codes; any other code keeps the default.
        var isDistCode = vm.AuditTypeCode == "MGRP:TS DIST";
        var isRsDistCode = vm.AuditTypeCode == "TSDEF:RS";

        vm.CirculationChartHeaderName = "TS-upplaga";

        if (isDistCode)
            vm.CirculationChartHeaderName = "TS-distribution";
        else if (isRsDistCode)
            vm.CirculationChartHeaderName = "RS-distribution";

        return vm;
    }

    public async Task<AttachmentVM> GetAttachmentBody(OverviewBodyRequest request)
    {
        var vm = new AttachmentVM();
        vm = await GetAttachmentModel(request);

        return vm;
    }

    /// <summary>
    /// Loads the household model, then overlays last-year heatmap values onto its existing map
    /// nodes by region code.
    /// </summary>
    public async Task<HouseholdVM> GetHouseholdBody(OverviewBodyRequest request)
    {
        var vm = new HouseholdVM();

        var mapNodes = new List<HeatmapNodeModel>();

        vm = await GetHouseholdModel(request);

        int mediaId;

        // A non-positive MediaId falls back to the first table row's media id; with no rows (null
        // or empty) the id becomes 0 and is still sent to the heatmap call.
        if (vm.MediaId <= 0)
        {
            if (vm.TsTableRows != null)
                mediaId = vm.TsTableRows.Select(x => x.MediaId).FirstOrDefault();
            else
                mediaId = 0;
        }
        else
        {
            mediaId = vm.MediaId;
        }

        mapNodes = await GetHeatmapResult(request, mediaId);

        // A null or empty heatmap result leaves the model's map values as they were.
        if (mapNodes != null && mapNodes.Any())
            foreach (var item in mapNodes)
            {
                // Nodes are matched on Code: heatmap items with an unknown code are ignored,
                // unmatched nodes keep their value, and SingleOrDefault throws if two nodes share
                // a code.
                var node = vm.MapNodes.SingleOrDefault(x => x.Code == item.Code);

                if (node != null) node.Value = item.Value;
            }

        return vm;
    }

    /// <summary>
    /// The print and digital reach bodies differ only in the flag passed to GetReachModel (true
    /// here) and which line chart is fetched; both run concurrently.
    /// </summary>
    public async Task<TViewModel> GetPrintReachBody<TViewModel>(
        OverviewBodyRequest request
    ) where TViewModel : ReachVM, new()
    {
        var vm = new TViewModel();

        var chartData = new LineChartData<ChartTimeLineData<long>>(false);

        var vmRequest = GetReachModel<TViewModel>(request, true);
        var lineChartRequest = chart.GetPrintReachLineChart(request);

        await Task.WhenAll(vmRequest, lineChartRequest);

        vm = await vmRequest;
        chartData = await lineChartRequest;

        vm.ReachChart = chartData;

        return vm;
    }

    /// <summary>
    /// Returns the Monday that starts the given week of the year, anchored on the year's first
    /// Thursday, which by the four-day rule always lies in that year's first week.
    /// </summary>
    public static DateTime FirstDateOfWeekISO8601(int year, int weekOfYear)
    {
        var jan1 = new DateTime(year, 1, 1);
        // Moves from 1 January to the Thursday of its Monday-to-Sunday week: if 1 January is a
        // Friday (5), the offset is 4 - 5 = -1, giving 31 December of the previous year.
        var daysOffset = (int)DayOfWeek.Thursday - (int)jan1.DayOfWeek;

        var firstThursday = jan1.AddDays(daysOffset);
        var cal = CultureInfo.CurrentCulture.Calendar;
        var firstWeek = cal.GetWeekOfYear(
            firstThursday,
            CalendarWeekRule.FirstFourDayWeek,
            DayOfWeek.Monday
        );

        var weekNum = weekOfYear;

        // When the calendar reports that Thursday as week 1, the week count is reduced by one so
        // week 1 adds zero weeks; e.g. 1 January on a Monday gives firstThursday 4 January, week
        // 1, and week 1 returns 4 - 3 = 1 January.
        if (firstWeek == 1) weekNum -= 1;

        var result = firstThursday.AddDays(weekNum * 7);

        // Stepping back three days from a Thursday gives the Monday of the same week.
        return result.AddDays(-3);
    }

    public async Task<TViewModel> GetDigitalReachBody<TViewModel>(OverviewBodyRequest request)
        where TViewModel : ReachVM, new()
    {
        var vm = new TViewModel();

        var chartData = new LineChartData<ChartTimeLineData<long>>(false);

        var vmRequest = GetReachModel<TViewModel>(request, false);
        var lineChartRequest = chart.GetDigitalReachLineChart(request);

        await Task.WhenAll(vmRequest, lineChartRequest);

        vm = await vmRequest;
        chartData = await lineChartRequest;

        vm.ReachChart = chartData;

        return vm;
    }

    public async Task<InfographicsVM> GetInfographicsBody(OverviewBodyRequest bodyRequest, InfographicsRequest infoRequest)
    {
        await Task.Delay(100);
        return new InfographicsVM();
    }

    /// <summary>
    /// Requests the infographics media list at infographics/{base name}/{base platform}.
    /// </summary>
    public async Task<IList<MediaResult>> GetMedias(OverviewBodyRequest request)
    {
        var basename = request.FriendlyBaseName;
        var baseplatform = request.BasePlatform;

        var url = new StringBuilder("infographics")
            .Append($"/{basename}")
            .Append($"/{baseplatform}");

        return await api.GetDataIgnoreCase<List<MediaResult>>(url.ToString());
    }

    public async Task<GridVM> GetGridVM(OverviewBodyRequest request)
    {
        var vm = new GridVM();
        var gridResult = new List<GridResult>();

        var basename = request.FriendlyBaseName;
        var baseplatform = request.BasePlatform;
        // The grid suffix is removed and the platform lowercased before it is put in the path;
        // every "-grid" occurrence is removed, not just a trailing one.
        var trimMediaPlatform = request.MediaPlatform.Replace("-grid", "").ToLower();

        var gridsUrl = $"{"grids"}/{basename}/{baseplatform}/{trimMediaPlatform}";
        gridResult = await api.GetData<List<GridResult>>(gridsUrl, true);

        // A null API result leaves GridItems null; items flagged NoReport get an empty Href so no
        // report link is built for them.
        vm.GridItems = gridResult?
            .Select(x => new GridItem
            {
                CoverAlt = x.CoverAlt,
                Title = x.Title,
                Type = x.Type,
                Href = !x.NoReport ? CreateHref(x.Url.Replace("-grid", "")) : string.Empty,
                MediaId = x.MediaId,
                NoReport = x.NoReport
            })
            .ToList();

        return vm;
    }

    #region Private methods

    /// <summary>
    /// Fetches sections/{media friendly}/{media platform} and flattens the result into two
    /// table-row lists.
    /// </summary>
    private async Task<AttachmentVM> GetAttachmentModel(OverviewBodyRequest request)
    {
        var model = new AttachmentResult();
        var vm = new AttachmentVM();

        var mediaFriendly = request.MediaFriendly;
        var mediaPlatform = request.MediaPlatform;

        var attachmentS = new StringBuilder("sections")
            .Append($"/{mediaFriendly}")
            .Append($"/{mediaPlatform}");

        model = await api.GetData<AttachmentResult>(attachmentS.ToString(), false);

        // Null-conditional access on each nested object means a missing type, section or unit
        // yields an empty cell instead of an exception; a null MediaSections list yields null
        // rows.
        vm.MediaSectionTableRows = model.MediaSections?
            .Select(x => new MediaSectionTableRow
            {
                MediaSectionType = x.MediaSectionType?.Name,
                Name = x.Name,
                SectionName = x.Section?.Name,
                Frequency = x.Frequency?.ToString(),
                FrequencyUnit = x.FrequencyUnit?.Name,
                FrequencyPeriodUnit = x.FrequencyPeriodUnit?.Name,
                Weekdays = x.Weekdays,
                Text = x.Text
            }).ToList();

        vm.MediaTextTableRows = model.MediaTexts?
            .Select(x => new MediaTextTableRow { Text = x.Text, TextType = x.TextTypeName })
            .ToList();

        return vm;
    }

    private async Task<List<HeatmapNodeModel>> GetHeatmapResult(
        OverviewBodyRequest request,
        int mediaId
    )
    {
        var mapItems = new List<HeatmapNodeModel>();

        // With a null request the query string is null and the interpolation appends nothing, so
        // the URL starts directly with the fixed parameters.
        var qs = request?.ObjectAsQueryString();

        // Both the from and to year are set to the calendar year one year before now, so the map
        // covers exactly that single year.
        var lastYear = DateTime.Now.AddYears(-1);

        var heatmapUrl = new StringBuilder($"https://api.heatmap.example/Api/Map/MapSingleResult")
            .Append($"{qs}")
            .Append($"&mediaId={mediaId}")
            .Append($"&regionSetId={0}")
            .Append($"&fromYear={lastYear.Year}")
            .Append($"&ToYear={lastYear.Year}")
            .Append($"&dayType={0}")
            .Append($"&regionType={3}");

        // A null response from GetData gives a null result here, which the caller treats as no
        // heatmap data.
        mapItems = (await api.GetData<List<HeatmapItemResult>>(heatmapUrl.ToString(), true))?
            .Select(x => new HeatmapNodeModel
            {
                Code = x.RegionCode,
                Name = x.ValueName,
                Value = x.Value
            })
            .ToList();

        return mapItems;
    }

    /// <summary>
    /// Looks up the media's meta record at menus/meta/{id} and builds a basics link from its
    /// friendly type and name, passed twice to CreateHref; when no meta comes back the link has
    /// text but a null Href.
    /// </summary>
    private async Task<LinkInformation> CreateBasicsLink<TViewModel>(MediaView x)
        where TViewModel : PlatformBasicsVM, new()
    {
        var meta = await api.GetData<MediaMetaResult>($"{"menus/meta"}/{x.Id}", true);

        return new LinkInformation
        {
            Text = x.Name,
            NameFriendly = x.Id.ToString(),
            Href = meta != null
                ? CreateHref(
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    "basics"
                )
                : null
        };
    }

    /// <summary>
    /// Produces the same link as CreateBasicsLink from the same meta lookup, with the media id as
    /// NameFriendly and a null Href when meta is missing.
    /// </summary>
    private async Task<LinkInformation> CreateMediaLink<TViewModel>(MediaView x)
        where TViewModel : PlatformBasicsVM, new()
    {
        var meta = await api.GetData<MediaMetaResult>($"{"menus/meta"}/{x.Id}", true);

        return new LinkInformation
        {
            Text = x.Name,
            NameFriendly = x.Id.ToString(),
            Href = meta != null
                ? CreateHref(
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    "basics"
                )
                : null
        };
    }

    /// <summary>
    /// Builds the same basics link from the menus/meta lookup; the generic parameter is constrained
    /// but not used in the body.
    /// </summary>
    private async Task<LinkInformation> CreateLinkInformation<TViewModel>(MediaView x)
        where TViewModel : PlatformBasicsVM, new()
    {
        var meta = await api.GetData<MediaMetaResult>($"{"menus/meta"}/{x.Id}", true);

        return new LinkInformation
        {
            Text = x.Name,
            NameFriendly = x.Id.ToString(),
            Href = meta != null
                ? CreateHref(
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    "basics"
                )
                : null
        };
    }

    /// <summary>
    /// Same meta lookup and basics link construction as the other link helpers, returning text-only
    /// links when no meta is found.
    /// </summary>
    private async Task<LinkInformation> CreateMetaLink<TViewModel>(MediaView x)
        where TViewModel : PlatformBasicsVM, new()
    {
        var meta = await api.GetData<MediaMetaResult>($"{"menus/meta"}/{x.Id}", true);

        return new LinkInformation
        {
            Text = x.Name,
            NameFriendly = x.Id.ToString(),
            Href = meta != null
                ? CreateHref(
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    meta.FriendlyMediaType,
                    meta.FriendlyMediaName,
                    "basics"
                )
                : null
        };
    }

    #endregion
}
