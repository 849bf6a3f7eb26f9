/*
 * Builds the view models for a media outlet's reach and traffic pages from API responses.
 * GetReachModel fetches reach data twice, first unfiltered and then with the serialized request
 * appended. It merges the two when the sidebar audience filter is on, maps rows and info comments,
 * and flags the table as hidden by default when its newest period is stale. GetTrafficBody fetches
 * traffic for an optional year and builds three weekly line charts from the "total v." rows. It
 * then converts the result with ToChild and fills the table and its year list.
 */
using Belneno.Shared.Extensions;
using System.Text;
using MockData;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Blazored.LocalStorage;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.Partials;

namespace Belneno.Web.Services;

public partial class CommonService : ServiceBase, ICommonService
{
    #region Common methods

    #region Traffic

    public async Task<TViewModel> GetReachModel<TViewModel>(OverviewBodyRequest request, bool isPrint = false)
        where TViewModel : ReachVM, new()
    {
        // The serialized request is only used by the second, filtered call.
        var queryString = request?.ObjectAsQueryString();

        var result = new ReachResult();

        var vm = new TViewModel();

        var url = new StringBuilder()
            .Append("reachs")
            .Append($"/{request.MediaFriendly}")
            .Append($"/{request.MediaPlatform}")
            .AppendIf(!string.IsNullOrEmpty(request.Time), "?" + nameof(request.Time).ToLower() + "=" + request.Time)
            .ToString();

        // This unfiltered response always supplies the base rows, the info comments and the
        // periods used by the staleness check.
        result = await api.GetDataIgnoreCase<ReachResult>(url);

        // If the URL already has "?time=", each '?' in the query string becomes '&'. For example,
        // "reachs/a/b?time=x" plus "?k=1" gives "reachs/a/b?time=x&k=1".
        url = new StringBuilder()
            .Append(url)
            .AppendIfElse(url.Contains("?"), queryString.Replace("?", "&"), queryString)
            .ToString();

        var filteredResult = await api.GetDataIgnoreCase<ReachResult>(url);

        // When filtering is on and the filtered call returned items, the unfiltered rows come
        // first and the filtered rows follow.
        var items = filteredResult?.ReachItems != null && request.IsSidebarTargetAudienceFiltered
            ? result.ReachItems.Concat(filteredResult.ReachItems)
            : result.ReachItems;

        vm.ReachTable = new ReachTable
        {
            Rows = items?.Select(x => new ReachTableRow
            {
                Source = x.SurveyName,
                Reach = x.Reach,
                ReachPercentage = x.ReachPct,
                PageViews = x.PageViews
            }).ToList()
        };

        // Dates that fail to parse become empty strings, so a bad ValidFrom or ValidTo does not
        // throw.
        vm.InformationPartial = new InfoCommentPartialModel()
        {
            Informations = result?.Comments?.Select(x => new InfoComment()
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = DateTime.TryParse(x.ValidFrom, out var validFromValue)
                    ? validFromValue.ToShortDateString()
                    : "",
                ValidTo = DateTime.TryParse(x.ValidTo, out var validToValue)
                    ? validToValue.ToShortDateString()
                    : ""
            }).ToList()
        };

        if (isPrint)
        {
            var reachPeriod =
                result.CurrentPeriods?.FirstOrDefault(a => a.Code == "REACH");

            // The cutoff is January of the reach period's end year, so figures from that month or
            // earlier count as stale; a missing or unparsable PeriodTo gives no period, and the
            // cutoff is then DateTime.MinValue.
            var period = DateTime.TryParse(reachPeriod?.PeriodTo, out var d)
                ? d.Year + "-01"
                : null;

            var mostRecentItem = result.ReachItems.OrderByDescending(a => a.Period).FirstOrDefault()
                ?.Period;

            // A value such as "2023-01" converts to the first of that month, and a null period
            // converts to DateTime.MinValue.
            var cutoff = Convert.ToDateTime(period);
            // A null newest period also becomes DateTime.MinValue, so it is never after the cutoff
            // and the table is hidden.
            var newest = Convert.ToDateTime(mostRecentItem);

            vm.IsHiddenByDefault = newest <= cutoff;
        }
        else
        {
            var currentPeriod = DateTime.Today;

            // These are the "yyyy-MM" strings for this month and the five before it. In March 2024
            // they run from "2024-03" back to "2023-10".
            var pastSixMonths = Enumerable.Range(0, 6).Select(a =>
                currentPeriod.AddMonths(-a).Year + "-" + currentPeriod.AddMonths(-a).Month.ToString().PadLeft(2, '0'));

            var mostRecentItem = result.ReachItems.OrderByDescending(a => a.Period).FirstOrDefault()
                ?.Period;

            // The table is shown only if the newest Period string exactly matches one of those
            // six. A null or differently formatted period hides it.
            vm.IsHiddenByDefault = !pastSixMonths.Contains(mostRecentItem);
        }

        return vm;
    }

    public async Task<TViewModel> GetTrafficBody<TViewModel>(OverviewBodyRequest request, string tableYear) where TViewModel : TrafficVM, new()
    {
        var result = new TrafficResult();

        var vm = new TViewModel();

        var url = new StringBuilder("traffic")
            .Append($"/{request.MediaFriendly}")
            .Append($"/{request.MediaPlatform}")
            .AppendIf(!string.IsNullOrEmpty(tableYear), "/" + tableYear)
            .ToString();

        // A null response is replaced by an empty result.
        result = await api.GetDataIgnoreCase<TrafficResult>(url) ?? new TrafficResult();

        // Only rows with unit "total v." feed the charts, ordered by year and then Serial. The
        // table below still receives every row.
        var sortedResults = result?.SiteTrafficItems?.Where(x => x.UnitName == "total v.").OrderBy(x => x.Year).ThenBy(x => x.Serial);

        // Each point is dated by FirstDateOfWeekISO8601 from Year and Serial.
        var pageViewData = sortedResults
            ?.Select(x =>
                new CommonLineChartDatapoint<int>
                {
                    Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Sidvisningar", Value = x.PageViews
                })
            .ToList();

        var uniqueBrowsersData = sortedResults
            ?.Select(x =>
                new CommonLineChartDatapoint<int>
                {
                    Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Unika", Value = x.UniqueBrowsers
                })
            .ToList();

        var visitsData = sortedResults
            ?.Select(x =>
                new CommonLineChartDatapoint<int>
                {
                    Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Besök", Value = x.Visits
                })
            .ToList();

        // This replaces the instance created above, so every assignment below must come after this
        // call.
        vm = result.ToChild<TrafficResult, TViewModel>();
        // ActiveYear is the current calendar year whatever tableYear was. ActiveUnit is taken from
        // the first unfiltered item.
        vm.TrafficTable = new TrafficTable
        {
            ActiveYear = DateTime.Now.Year,
            ActiveUnit = result.SiteTrafficItems?.FirstOrDefault()?.UnitName,
            Rows = result?.SiteTrafficItems?.Select(x => x.ToChild<SiteTrafficItem, TrafficTableRow>()).ToList()
        };
        // Labels are the distinct short-date strings of the points, so points on the same date
        // share one label.
        vm.PageViewsChart = new LineChartData<int>(false)
        {
            Datapoints = pageViewData,
            Labels = pageViewData?.Select(x => x.Date.ToShortDateString() ?? "").Distinct().ToArray()
        };
        vm.UniqueBrowsersChart = new LineChartData<int>(false)
        {
            Datapoints = uniqueBrowsersData,
            Labels = uniqueBrowsersData?.Select(x => x.Date.ToShortDateString() ?? "").Distinct().ToArray()
        };
        vm.VisitsChart = new LineChartData<int>(false)
        {
            Datapoints = visitsData,
            Labels = visitsData?.Select(x => x.Date.ToShortDateString() ?? "").Distinct().ToArray()
        };
        // Unlike the reach model, these comment dates go through ExtractTimestampToDate instead of
        // DateTime.TryParse.
        vm.InformationPartial = new InfoCommentPartialModel()
        {
            Informations = result?.Comments?.Select(x => new InfoComment()
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                ValidTo = x.ValidTo.ExtractTimestampToDate()
            }).ToList()
        };

        // The year list runs from 2017 through the current year inclusive, so in 2024 it gains
        // eight entries.
        for (int year = 2017; year <= DateTime.Now.Year; year++)
        {
            vm.TrafficTable.Years.Add(year);
        }

        return vm;
    }

    #endregion

    #endregion
}
