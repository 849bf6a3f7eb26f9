/*
 * Builds chart models for the web front end by calling chart and podcast endpoints through the
 * injected API handler and reshaping the results into bar, stacked bar, pie, doughnut and line
 * chart data. Most public methods build a request path from an overview request or a radio filter,
 * await one or two API calls, map the returned points into chart datapoint types and set distinct
 * labels from them. Private helpers do the fetching, and for the age and circulation bar charts
 * they pad in zero rows so that categories missing from a response still appear. Gender data takes
 * two steps: GetBasicsGenderChartData fetches the points and MapBasicsGenderChartData turns them
 * into one doughnut for the chosen option.
 */
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Shared.Constants;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Utilities;
using Microsoft.Extensions.Localization;
using System.Globalization;
using System.Text;

namespace Belneno.Web.Services
{
    public class ChartService : IChartService
    {
        private readonly AppSettings settings;
        private readonly IApiHandler api;
        private readonly FakeDataStore fake;
        private readonly bool isDebugging;
        /// <summary>
        /// Turns each age code into display text so it can be compared with the option names in the
        /// age response.
        /// </summary>
        private readonly IStringLocalizer<App> localize;

        public ChartService(
            AppSettings settings,
            IApiHandler api,
            FakeDataStore fake,
            IStringLocalizer<App> localize)
        {
            this.settings = settings;
            this.api = api;
            this.fake = fake;
            this.localize = localize;
            // Read once when the service is built, so later changes to the client configuration do
            // not reach this instance.
            isDebugging = settings.ClientConfigurations.IsDebugging;
        }

        public async Task<BarChartData<long>> GetBasicsAgeChart(OverviewBodyRequest request, bool isFiltered)
        {
            const float gapPercentage = 0.7F;
            var chart = new BarChartData<long>(gapPercentage, 70);

            // Query for the unfiltered age chart. The platform parameter has any "-grid" text
            // removed, the MediaPlatform parameter carries the raw value, and the time parameter
            // is added only when the request has one.
            string basePath = new StringBuilder()
                .Append("charts/questionBar")
                .Append($"?friendlyMediaName={(!String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName)}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .Append($"&{nameof(request.MediaPlatform)}={request.MediaPlatform}")
                .AppendIf(!String.IsNullOrEmpty(request.Time), $"&{nameof(request.Time).ToLower()}={request.Time}")
                .ToString();

            // A null list counts as no filter because each test compares the null-conditional
            // result with true.
            bool hasGenderFilter = request.Genders?.Any() is true;
            bool hasAgeFilter = request.Ages?.Any() is true;
            bool hasRegionFilter = request.Regions?.Any() is true;
            // The request's own query string is appended after the base query. Replacing "?" with
            // "&" lets it continue the existing parameters, so "...&time=x" followed by "?a=1"
            // becomes "...&time=x&a=1". Every "?" in that string is replaced, not only the first.
            var path = $"{basePath}{request.ObjectAsQueryString()?.Replace("?", "&")}";

            // A filtered chart with no gender, age or region filter returns an empty chart with a
            // 0.9 gap and makes no API call.
            if (isFiltered && (!hasAgeFilter && !hasRegionFilter && !hasGenderFilter))
                return new BarChartData<long>(0.9F);

            // The unfiltered chart uses the base query alone, and the filtered chart uses the base
            // query joined with the request's filters.
            var datapoints = !isFiltered
                ? await GetBasicsAgeBarChartDatapoints(request, basePath)
                : await GetBasicsAgeBarChartDatapoints(request, path);
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => x.Label).Distinct().ToArray();
            // Holds one (label, reach as double, reach percentage) tuple per datapoint, in
            // datapoint order, without removing duplicates.
            chart.DatapointsReach = datapoints?.Select(x => (x.Label, (double)x.Reach, x.ReachPct)).ToList();
            // Total reach is taken from the point with the largest total, since every row returned
            // by one request carries the same total and padded rows carry 1. It is 0 when there
            // are no points.
            chart.TotalReach = datapoints?.OrderByDescending(x => x.TotalReach).FirstOrDefault()?.TotalReach ?? 0;

            return chart;
        }

        /// <summary>
        /// Advertiser expense bar chart with no filter handling. Its labels are the distinct Label
        /// values of the fetched points.
        /// </summary>
        public async Task<BarChartData<long>> GetAdvertiserChartResult(OverviewBodyRequest request)
        {
            const float gapPercentage = 0.9F;
            var chart = new BarChartData<long>(gapPercentage, 12);

            var datapoints = await GetAdBarChartDatapoints(request);
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => x.Label).Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<ChartTimeLineData<long>>> GetPrintReachLineChart(OverviewBodyRequest request)
        {
            var chart = new LineChartData<ChartTimeLineData<long>>(false);

            // Fixed window from five years before today up to today at midnight, with period H and
            // media group 1. The dates are formatted by string interpolation, so they follow the
            // current culture.
            var basePath = new StringBuilder()
              .Append("charts/ReachSpline")
              .Append($"?friendlyMediaName={(!String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName)}")
              .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
              .Append($"&FromDate={DateTime.Now.AddYears(-5).Date}")
              .Append($"&ToDate={DateTime.Now.Date}")
              .Append($"&selectedPeriod=H")
              .Append("&MediaGroupId=1")
              .ToString();

            var obj = await api.GetData<ReachLineChartResult>(basePath, true);

            // Starts as null, so a response with neither point list leaves both the datapoints and
            // the labels null.
            var datapoints = (IEnumerable<ReachLineChartDatapoint>)null;
            if (obj?.ReachTertialDataPoints != null)
                datapoints = obj.ReachTertialDataPoints.Select(x => new ReachLineChartDatapoint() { Date = x.Date, Source = x.Source, Value = new ChartTimeLineData<long>() { Date = x.Date, Value = x.Value } });
            // Year points are put ahead of tertial points, and the result is not sorted by date.
            // With two year rows and three tertial rows the order is year, year, tertial, tertial,
            // tertial.
            if (obj?.ReachYearDataPoints != null)
                datapoints = obj.ReachYearDataPoints.Select(x => new ReachLineChartDatapoint() { Date = x.Date, Source = x.Source, Value = new ChartTimeLineData<long>() { Date = x.Date, Value = x.Value } }).Concat(datapoints ?? Enumerable.Empty<ReachLineChartDatapoint>()) ?? datapoints;

            chart.Datapoints = datapoints;
            // Labels use the current culture's short date. Distinct merges a year point and a
            // tertial point on the same date into one label.
            chart.Labels = datapoints?.Select(x => x.Date.ToShortDateString()).Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<ChartTimeLineData<long>>> GetDigitalReachLineChart(OverviewBodyRequest request)
        {
            var chart = new LineChartData<ChartTimeLineData<long>>(false);

            int yearsToGoBack = 5;
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            // Query covering five years back to today with period T1, plus the time parameter when
            // the request has one. The filtered query below extends this one.
            var basePath = new StringBuilder()
              .Append("charts/ReachSpline")
              .Append($"?friendlyMediaName={friendlyMediaName}")
              .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
              .Append($"&FromDate={DateTime.Now.AddYears(-yearsToGoBack).Date}")
              .Append($"&ToDate={DateTime.Now.Date}")
              .Append($"&selectedPeriod=T1")
              .AppendIf(!String.IsNullOrEmpty(request.Time), $"&{nameof(request.Time).ToLower()}={request.Time}")
              .ToString();
            // basePath always contains "?" at this point, so the branch with "?" turned into "&"
            // is the one selected, giving the base query followed by the request's filters.
            var fullUrlQuery = new StringBuilder().Append(basePath).AppendIfElse(basePath.Contains("?"), $"{request.ObjectAsQueryString()?.Replace("?", "&")}", $"{request.ObjectAsQueryString()}").ToString();

            // The unfiltered series is always requested. The filtered request takes the sidebar
            // target-audience flag as its condition, and a null result becomes an empty
            // ReachLineChartResult so the filtered series is built from that object's lists.
            var obj = await api.GetDataIgnoreCase<ReachLineChartResult>(basePath);
            var objFiltered = await api.GetDataIgnoreCaseIf<ReachLineChartResult>(request.IsSidebarTargetAudienceFiltered, fullUrlQuery) ?? new();

            // Aggregate unfiltered data and filtered data (for MG)
            var datapoints = Array.Empty<LineChartResultDatapoint>()
                .ConcatIfAny(obj?.ReachYearDataPoints)
                .ConcatIfAny(obj?.ReachTertialDataPoints)
                .ConcatIfAny(obj?.ReachMonthDataPoints)
                .OrderBy(x => x.Date)
                .Select(x => new ReachLineChartDatapoint()
                {
                    OverrideLabel = false,
                    Date = x.Date,
                    Value = new ChartTimeLineData<long>() { Date = x.Date, Value = x.Value },
                    Source = new StringBuilder(friendlyMediaName)
                    .AppendIf(x.Source.Contains("Internet"), " - Internet")
                    .AppendIf(x.Source.Contains("Helår"), " - Helår")
                    .AppendIf(x.Source.Contains("Tertial"), " - Tertial")
                    .ToString()
                });
            // Deal with filtered reach (for MG)
            var datapointsFiltered = Array.Empty<LineChartResultDatapoint>()
                .ConcatIfAny(objFiltered?.ReachYearDataPoints)
                .ConcatIfAny(objFiltered?.ReachTertialDataPoints)
                .ConcatIfAny(objFiltered?.ReachMonthDataPoints)
                .OrderBy(x => x.Date)
                .Select(x => new ReachLineChartDatapoint()
                {
                    OverrideLabel = false,
                    Date = x.Date,
                    Value = new ChartTimeLineData<long>() { Date = x.Date, Value = x.Value },
                    Source = new StringBuilder(friendlyMediaName)
                    .Append(" (målgrupp)")
                    .AppendIf(x.Source.Contains("Internet"), " - Internet")
                    .AppendIf(x.Source.Contains("Helår"), " - Helår")
                    .AppendIf(x.Source.Contains("Tertial"), " - Tertial")
                    .ToString()
                });
            // Filtered points follow all unfiltered points. Each set is date-ordered on its own,
            // so the combined sequence is not date-ordered overall. Series names keep the sets
            // apart: a source mentioning Internet and Tertial becomes "Name - Internet - Tertial"
            // unfiltered and "Name (målgrupp) - Internet - Tertial" filtered.
            datapoints = datapoints.ConcatIfAny(datapointsFiltered);

            chart.Datapoints = datapoints;
            // One label per distinct short date across both series, so matching dates in the
            // filtered and unfiltered sets share a label.
            chart.Labels = datapoints?.Select(x => x.Date.ToShortDateString()).Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetPodReachLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // The filter's properties are turned into a query string and appended directly after
            // the listeners endpoint path.
            var path = new StringBuilder("podcast/v1/listeners/listeners")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            // The response maps each date to its count for that date.
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            // Each label is the calendar year, " v" and the week number, with weeks starting on
            // Monday and week 1 being the first week with four days in the new year. A date in
            // early January that still falls in the previous year's last week gets the new year
            // with week 52 or 53. Dates in the same week share one label.
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetPodStreamLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // Same flow as the listeners chart above, against the streams endpoint: the filter
            // becomes the query, the last four entries are kept when no bounds are set, and week
            // labels are built the same way.
            var path = new StringBuilder("podcast/v1/listeners/streams")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetSupplierReachLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // Same flow as the podcast listeners chart, against the supplier listeners endpoint.
            var path = new StringBuilder("podcast/v1/suppliers/listeners")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetSupplierStreamLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // Same flow as the podcast listeners chart, against the supplier streams endpoint.
            var path = new StringBuilder("podcast/v1/suppliers/streams")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }

        public async Task<StackedBarChartData<long>> GetTsBarChart(OverviewBodyRequest request, string auditTypeCode)
        {
            const float gapPercentage = 0.5F;
            var chart = new StackedBarChartData<long>(gapPercentage);
            var datapoints = await GetTsBarChartDatapoints(request);

            // These two audit type codes replace ExplicitLabel on every datapoint. Any other code,
            // including null, leaves ExplicitLabel as GetTsBarChartDatapoints set it.
            const string TS_DEFINITION_DIST = "MGRP:TS DIST";
            const string TS_DEFINITION_RS = "TSDEF:RS";
            if (auditTypeCode == TS_DEFINITION_DIST)
            {
                datapoints.ForEach(x => x.ExplicitLabel = "Varav printdistribution");
            }
            else if (auditTypeCode == TS_DEFINITION_RS)
            {
                datapoints.ForEach(x => x.ExplicitLabel = "Varav printdistribution för gratistidningar");
            }

            chart.Datapoints = datapoints;
            // One label per distinct year, in the ascending year order that
            // GetTsBarChartDatapoints produces.
            chart.Labels = datapoints?.Select(x => x.Year.ToString()).Distinct().ToArray();

            return chart;
        }

        public async Task<PieChartData<long>> GetSubscriptionPieChart(OverviewBodyRequest request)
        {
            var chart = new PieChartData<long>();
            // Points keep the order of the response; labels are their distinct Label values.
            var datapoints = await GetSubscriptionPieChartDatapoints(request);

            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => x.Label).Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetSubscriptionLineChart(OverviewBodyRequest request)
        {
            var chart = new LineChartData<long>(false);
            var datapoints = await GetSubscriptionLineChartDatapoints(request);

            chart.Datapoints = datapoints;
            // One label per distinct year, in the order the years first appear in the response,
            // which is not sorted here.
            chart.Labels = datapoints?.Select(x => x.Year.ToString()).Distinct().ToArray();

            return chart;
        }

        private async Task<IEnumerable<BasicsBarChartDatapoint>> GetBasicsAgeBarChartDatapoints(OverviewBodyRequest request, string url)
        {
            IEnumerable<BasicsBarChartDatapoint>? data = Enumerable.Empty<BasicsBarChartDatapoint>(); ;
            // The age endpoint returns doughnut-shaped results, which are reshaped below into bar
            // datapoints.
            var obj = await api.GetData<DoughnutChartResult>(url, true);
            // Calculate age groups and show those who are empty as well.
            if (obj?.DataPoints is null)
                return new List<BasicsBarChartDatapoint>();
            // Option names already in the response. Each localized age code is checked against
            // them by exact, case-sensitive string match.
            IEnumerable<string> options = obj.DataPoints.Select(x => x.OptionName) ?? Enumerable.Empty<string>();
            var newDataPoints = obj.DataPoints.ToList() ?? new();
            foreach (string? age in FilterCodeConstants.Ages.All)
            {
                string desc = this.localize[age];
                if (!options.Contains(desc))
                {
                    // Padding row for an age group that the response lacks: reach 0, percentage 0
                    // and total 1, so the group shows as an empty bar instead of being left out.
                    // For example, if the age list has six codes and the response covers four, two
                    // rows are added.
                    newDataPoints.Add(new DoughnutChartResultDatapoint { OptionName = desc, Reach = 0, TotalReach = 1, ReachPct = 0 });
                }
            }
            // The padded list replaces the response's points, so the mapping below handles real
            // and padded rows alike.
            obj.DataPoints = newDataPoints.ToArray();

            // Ordered by Label. ToList materialises the points so that the Value assignments below
            // stay on the returned objects; a deferred Select would create fresh objects on every
            // enumeration and lose them.
            data = obj?.DataPoints?.Select(x => new BasicsBarChartDatapoint()
            {
                MediaName = x.MediaName,
                OptionName = x.OptionName,
                QuestionName = x.QuestionName,
                Reach = x.Reach,
                TotalReach = x.TotalReach,
                SurveyName = x.SurveyName,
                ReachPct = x.ReachPct // Used for reach percentage array
            })
                .OrderBy(x => x.Label).ToList() ?? new();
            foreach (var datapoint in data)
                datapoint.Value = datapoint.Percentage; // Set value to be percentage by default
            return data;
        }

        private async Task<IEnumerable<BasicsDoughnutChartDatapoint>> GetMediaGenderDoughnutChartDatapoints(OverviewBodyRequest request, string url)
        {
            IEnumerable<BasicsDoughnutChartDatapoint>? data = Enumerable.Empty<BasicsDoughnutChartDatapoint>(); ;
            var obj = await api.GetData<DoughnutChartResult>(url, true);
            // No padding here, unlike the age helper. A null response or a null point list returns
            // null rather than an empty sequence, because this assignment replaces the initial
            // empty value.
            data = obj?.DataPoints?.Select(x => new BasicsDoughnutChartDatapoint()
            {
                MediaName = x.MediaName,
                OptionName = x.OptionName,
                QuestionName = x.QuestionName,
                Reach = x.Reach,
                TotalReach = x.TotalReach,
                SurveyName = x.SurveyName,
                ReachPct = x.ReachPct // Used for reach percentage array
            });
            return data;
        }

        private async Task<IEnumerable<BasicsAdBarChartDatapoint>> GetAdBarChartDatapoints(OverviewBodyRequest request)
        {
            IEnumerable<BasicsAdBarChartDatapoint>? data = Enumerable.Empty<BasicsAdBarChartDatapoint>();
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            // Expense chart query with the same friendly-name, platform and optional time rules as
            // the other chart queries.
            var path = new StringBuilder()
                .Append("charts/ExpenseBarChart")
                .Append($"?friendlyMediaName={friendlyMediaName}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .AppendIf(!String.IsNullOrEmpty(request.Time), $"&{nameof(request.Time).ToLower()}={request.Time}")
                .ToString();
            var obj = await api.GetData<HBarChartResult>(path, true);
            // Keeps only the advertiser and value of each expense point. Returns null when the
            // response or its list is null.
            data = obj?.ExpenseChartDataPoints?.Select(x => new BasicsAdBarChartDatapoint()
            {
                Advertiser = x.Advertiser,
                Value = x.Value
            });
            return data;
        }

        private async Task<IEnumerable<CirculationBarChartDatapoint>> GetTsBarChartDatapoints(OverviewBodyRequest request)
        {
            var data = new List<CirculationBarChartDatapoint>();
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            const int years = 5;
            // Circulation totals from five years before the current year through the current year,
            // with the whereof breakdown requested. The bool is written as "True". Here the media
            // name is escaped with Uri.EscapeDataString, which the age, gender and reach queries
            // do not do.
            var path = new StringBuilder("charts/CirculationColumn")
                .Append($"?friendlyMediaName={Uri.EscapeDataString(friendlyMediaName)}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .Append($"&DayType={ (int)CirculationDayType.Total }")
                .Append($"&FromYear={ (DateTime.Now.AddYears(-years).Year) }")
                .Append($"&ToYear={ (DateTime.Now.Year) }")
                .Append($"&includewhereof={ true }")
                .ToString();
            var obj = await api.GetData<BarChartResult>(path, true);

            data = new List<CirculationBarChartDatapoint>();
            var distinctYears = obj?.DataPoints?.Select(x => x.Year).Distinct();
            // Records which stack types occur in any year. A type that never occurs in the
            // response is never padded.
            bool atLeastOneHasPrint = obj?.DataPoints?.Any(x => x.Type == ((char)CirculationStackedBarChartTypeCodes.Print).ToString()) == true;
            bool atLeastOneHasDigital = obj?.DataPoints?.Any(x => x.Type == ((char)CirculationStackedBarChartTypeCodes.Digital).ToString()) == true;
            bool atLeastOneHasDigitalPlus = obj?.DataPoints?.Any(x => x.Type == ((char)CirculationStackedBarChartTypeCodes.DigitalPlus).ToString()) == true;
            // If year is missing value, add according to the value of existing missing.
            if (!distinctYears.IsNullOrEmpty())
            {
                foreach (int year in distinctYears)
                {
                    // SingleOrDefault requires at most one row per year and type; a duplicate row
                    // throws InvalidOperationException.
                    var printDuo = obj.DataPoints.SingleOrDefault(x => x.Year == year && x.Type == ((char)CirculationStackedBarChartTypeCodes.Print).ToString());
                    var digitalDuo = obj.DataPoints.SingleOrDefault(x => x.Year == year && x.Type == ((char)CirculationStackedBarChartTypeCodes.Digital).ToString());
                    var digitalPlusDuo = obj.DataPoints.SingleOrDefault(x => x.Year == year && x.Type == ((char)CirculationStackedBarChartTypeCodes.DigitalPlus).ToString());
                    // For example, if one year has Print and Digital rows and another year has
                    // only Print, a Digital row with value 0 is added for the second year. If no
                    // year has DigitalPlus, neither year gets one.
                    if (atLeastOneHasPrint && printDuo is null)
                    {
                        data.Add(new CirculationBarChartDatapoint { Year = year, Value = 0, Type = ((char)CirculationStackedBarChartTypeCodes.Print).ToString() });
                    }
                    if (atLeastOneHasDigital && digitalDuo is null)
                    {
                        data.Add(new CirculationBarChartDatapoint { Year = year, Value = 0, Type = ((char)CirculationStackedBarChartTypeCodes.Digital).ToString() });
                    }
                    if (atLeastOneHasDigitalPlus && digitalPlusDuo is null)
                    {
                        data.Add(new CirculationBarChartDatapoint { Year = year, Value = 0, Type = ((char)CirculationStackedBarChartTypeCodes.DigitalPlus).ToString() });
                    }
                }
            }
            // Response rows and padding rows are merged and sorted by year. A null response or
            // null point list gives an empty list.
            data = obj?.DataPoints?.Select(x => new CirculationBarChartDatapoint()
            {
                MediaName = x.MediaName,
                Type = x.Type,
                Value = x.Value,
                Year = x.Year
            })
                .Concat(data)
                .OrderBy(x => x.Year)
                .ToList() ?? new();

            // Subtract digital values from print for corresponding years
            if (!data.IsNullOrEmpty())
            {
                foreach (var dp in data)
                {
                    if (dp.TypeEnum == CirculationStackedBarChartTypeCodes.Print)
                    {
                        // Missing Digital or DigitalPlus rows count as 0. Because of the padding
                        // above, such rows are already present with value 0 when the type exists
                        // in any year.
                        var digital = data.SingleOrDefault(x => x.Year == dp.Year && x.TypeEnum == CirculationStackedBarChartTypeCodes.Digital)?.Value ?? 0;
                        var digitalPlus = data.SingleOrDefault(x => x.Year == dp.Year && x.TypeEnum == CirculationStackedBarChartTypeCodes.DigitalPlus)?.Value ?? 0;
                        // Print keeps what remains after that year's Digital and DigitalPlus
                        // values. For example, Print 1000, Digital 300 and DigitalPlus 200 give
                        // Print 500. The result is negative if the digital values exceed print.
                        dp.Value = dp.Value - (digital + digitalPlus);
                    }
                }
            }
            return data;
        }

        private async Task<IEnumerable<CirculationPieChartDatapoint>> GetSubscriptionPieChartDatapoints(OverviewBodyRequest request)
        {
            IEnumerable<CirculationPieChartDatapoint>? data = Enumerable.Empty<CirculationPieChartDatapoint>();
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            const int years = 1;
            // Delivered circulation from the previous year through the current year, with the
            // media name escaped.
            var path = new StringBuilder()
                .Append("charts/CirculationArea?")
                .Append($"friendlyMediaName={Uri.EscapeDataString(friendlyMediaName)}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .Append($"&DayType={ (int)CirculationDayType.Delivered }")
                .Append($"&FromYear={ (DateTime.Now.AddYears(-years).Year) }")
                .Append($"&ToYear={ (DateTime.Now.Year) }")
                .ToString();
            var obj = await api.GetData<PieChartResult>(path, true);
            // Returns null when the response or its point list is null.
            data = obj?.DataPoints?.Select(x => new CirculationPieChartDatapoint()
            {
                MediaName = x.MediaName,
                Type = x.Type,
                Value = x.Value,
                Year = x.Year,
                Order = x.Order
            });
            return data;
        }

        private async Task<IEnumerable<CirculationLineChartDatapoint>> GetSubscriptionLineChartDatapoints(OverviewBodyRequest request)
        {
            IEnumerable<CirculationLineChartDatapoint>? data = Enumerable.Empty<CirculationLineChartDatapoint>();
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            // Same endpoint as the pie chart, but no day type or year bounds are sent, so the
            // years charted are whatever the response contains.
            var path = new StringBuilder()
                .Append("charts/CirculationArea?")
                .Append($"friendlyMediaName={Uri.EscapeDataString(friendlyMediaName)}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .ToString();
            var obj = await api.GetData<PieChartResult>(path, true);
            // Returns null when the response or its point list is null.
            data = obj?.DataPoints?.Select(x => new CirculationLineChartDatapoint()
            {
                MediaName = x.MediaName,
                Type = x.Type,
                Value = x.Value,
                Year = x.Year,
                Order = x.Order
            });
            return data;
        }

        public async Task<IEnumerable<BasicsDoughnutChartDatapoint>> GetBasicsGenderChartData(OverviewBodyRequest request, bool isFiltered)
        {
            var friendlyMediaName = !String.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;

            // Same path rules as the age chart, but against the gender endpoint and without the
            // raw MediaPlatform parameter.
            string basePath = new StringBuilder()
                .Append("charts/genderBar")
                .Append($"?friendlyMediaName={friendlyMediaName}")
                .Append($"&platform={request.MediaPlatform.Replace("-grid", "")}")
                .AppendIf(!String.IsNullOrEmpty(request.Time), $"&{nameof(request.Time).ToLower()}={request.Time}")
                .ToString();
            bool hasGenderFilter = request.Genders?.Any() is true;
            bool hasAgeFilter = request.Ages?.Any() is true;
            bool hasRegionFilter = request.Regions?.Any() is true;
            var path = $"{basePath}{request.ObjectAsQueryString()?.Replace("?", "&")}";

            // A filtered request with no gender, age or region filter returns an empty sequence
            // and makes no API call.
            if (isFiltered && (!hasAgeFilter && !hasRegionFilter && !hasGenderFilter))
                return Enumerable.Empty<BasicsDoughnutChartDatapoint>();

            var datapoints = !isFiltered
                ? await GetMediaGenderDoughnutChartDatapoints(request, basePath)
                : await GetMediaGenderDoughnutChartDatapoints(request, path);

            return datapoints;
        }

        public GenderDoughnutChartData<long> MapBasicsGenderChartData(IEnumerable<BasicsDoughnutChartDatapoint>? datapoints, bool isMaleOption)
        {
            GenderDoughnutChartData<long> chart = new();
            // Picks the single point for the requested option, where a point with IsMaleOption
            // null counts as not male. More than one match makes SingleOrDefault throw.
            var found = isMaleOption
                ? datapoints?.SingleOrDefault(x => x.IsMaleOption == true)
                : datapoints?.SingleOrDefault(x => x.IsMaleOption != true);
            // No matching point, or a negative reach, gives an empty chart with nothing set.
            if (found is null || found.Reach < 0)
            {
                return chart;
            }
            // Two slices for one option, its percentage and the remaining percentage, so the
            // doughnut shows that option's share against the rest.
            var list = new List<CommonDatapoint<long>>
            {
                new BasicsDoughnutChartDatapoint { OptionName = found.OptionName, Value = found.Percentage },
                new BasicsDoughnutChartDatapoint { OptionName = found.OptionName, Value = found.RemainingPercentage }
            };
            chart.Datapoints = list;
            // Labels come from every point passed in, not only the chosen one, while reach, totals
            // and survey name come from the chosen point.
            chart.Labels = datapoints?.Select(x => x.Label).Distinct().ToArray();
            chart.Reach = found.Reach;
            chart.ReachPct = found.ReachPct;
            chart.TotalReach = found.TotalReach;
            chart.SurveyName = found.SurveyName;
            return chart;
        }

        public async Task<LineChartData<long>> GetNetworkReachLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // Same flow as the podcast listeners chart, against the network listeners endpoint.
            var path = new StringBuilder("podcast/v1/networks/listeners")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }

        public async Task<LineChartData<long>> GetNetworkStreamLineChart(FilterRadio filter)
        {
            var chart = new LineChartData<long>(false);

            // Same flow as the podcast listeners chart, against the network streams endpoint.
            var path = new StringBuilder("podcast/v1/networks/streams")
                .Append(filter?.ObjectAsQueryString())
                .ToString();
            var obj = await api.GetData<Dictionary<DateTime, long>>(path, true);

            // If no params passed to podcast endpoint, show four latest weeks.
            bool todayIsTuesday = filter.FromWeek is null && filter.ToWeek is null && filter.FromYear is null && filter.ToYear is null;
            var datapoints = obj?.TakeLastIf(todayIsTuesday, 4).Select(x => new PodReachLineChartDatapoint() { Date = x.Key, Value = x.Value });
            chart.Datapoints = datapoints;
            chart.Labels = datapoints?.Select(x => $"{x.Date.Year} v{CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}").Distinct().ToArray();

            return chart;
        }
    }
}
