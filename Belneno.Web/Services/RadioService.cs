/*
 * Reads station target rows, station details and CSV exports from the API through IApiHandler, one
 * request per call. Row queries go as query strings on GET stations/rows, and exports go as a
 * SearchStationRequest body posted to stations/csv. Every row and export request asks for page 1
 * with size 500, so at most the first 500 rows come back.
 */
using Belneno.Shared.Models;
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Shared.Models.Radio.Results;
using Belneno.Web.Builders;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services
{
    public class RadioService : ServiceBase, IRadioService
    {
        private readonly AppSettings settings;
        private readonly IApiHandler api;
        private readonly IChartService chart;
        private readonly bool isDebugging;

        public RadioService(AppSettings settings, IApiHandler api, IChartService chart, IUrlBuilder url, NavigationManager nav) : base(url, nav)
        {
            this.settings = settings;
            this.api = api;
            this.chart = chart;
            isDebugging = this.settings.ClientConfigurations.IsDebugging;
        }

        public async Task<PagedResult<StationTargetRowResult>> List(int year, int week)
        {
            PagedResult<StationTargetRowResult> result;

            // Both values at zero means no week filter, so only the paging is sent. Any other pair
            // sends both values, so week 0 with a nonzero year still goes out as FromWeek=0.
            if (year == 0 && week == 0)
            {
                result = await api.GetData<PagedResult<StationTargetRowResult>>($"stations/rows?Size=500&Page=1");
            }
            else
            {
                result = await api.GetData<PagedResult<StationTargetRowResult>>($"stations/rows?Size=500&Page=1&FromWeek={week}&FromYear={year}");
            }

            return result;
        }

        public async Task<PagedResult<StationTargetRowResult>> GetChart(Guid id, int fromYear, int toYear)
        {

            // Filters by a year range and a station instead of a start week, giving one station's
            // rows from FromYear to ToYear.
            return await api.GetData<PagedResult<StationTargetRowResult>>($"stations/rows?Size=500&Page=1&FromYear={fromYear}&ToYear={toYear}&StationId={id}");
        }

        public async Task<StationDetailedResult> GetDetails(Guid id)
        {
            return await api.GetData<StationDetailedResult>($"stations/details?Id={id}");
        }

        /// <summary>
        /// Sends the same week and year as List but without its zero check, so a call with 0 and 0
        /// posts FromWeek=0 and FromYear=0.
        /// </summary>
        public async Task<FileResult> Export(int year, int week)
        {
            SearchStationRequest query = new SearchStationRequest
            {
                Size = 500,
                Page = 1,
                FromWeek = week,
                FromYear = year,
            };

            return await api.PostData<SearchStationRequest, FileResult>("stations/csv", query);
        }

        public async Task<FileResult> Export(Guid id, int fromYear, int toYear)
        {
            SearchStationRequest query = new SearchStationRequest
            {
                Size = 500,
                Page = 1,
                FromYear = fromYear,
                ToYear = toYear,
                StationId = id,
            };

            return await api.PostData<SearchStationRequest, FileResult>("stations/csv", query);
        }
    }
}
