/*
 * Fetches reach and demographic search data from the discovery/reach/targets endpoint and maps it
 * into a SearchVM for the web pages. GetSearchBody turns the page query into the API model and
 * serializes it as a query string. It then copies each result field into view-model types and
 * builds a link for every target row through the CreateHref helper inherited from ServiceBase.
 * CreateExport converts its query to the API model and returns the file that LocalMockData
 * produces from it.
 */
using System.Text;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services
{
    public class SearchService : ServiceBase, ISearchService
    {
        private readonly IApiHandler api;
        private readonly FakeDataStore fake;

        public SearchService(IApiHandler api, IUrlBuilder url, FakeDataStore fake, NavigationManager nav) : base(url, nav)
        {
            this.api = api;
            this.fake = fake;
        }

        public async Task<SearchVM> GetSearchBody(ReachTableQuery reachTableQuery)
        {
            SearchResult result = new SearchResult();
            var vm = new SearchVM();

            // The converted model's properties become the query string that is joined to the
            // endpoint path below.
            string queryString = reachTableQuery.ToApiModel().ObjectAsQueryString();

            // No '?' is added here, so the path and the serialized query are joined exactly as
            // they are.
            string url = new StringBuilder("discovery/reach/targets").Append(queryString).ToString();

            // A null response is replaced with an empty SearchResult, so the mapping below works
            // on default values instead of a null result.
            result = await api.GetDataIgnoreCase<SearchResult>(url) ?? new SearchResult();

            // Null table and row collections in the result stay null in the view model, while
            // DemographicTable is always created, with its fields null when the result has none.
            // GenderAgePopulations and the demographic rows stay deferred LINQ queries, which run
            // again each time they are enumerated. Each row's MediaHref is built from the base URI
            // with the path basep/basefr/{MediaUrl}/basics plus the current query string; a
            // MediaUrl of abc gives the path basep/basefr/abc/basics.
            return new SearchVM
            {
                TargetReachHeaders = result.TargetReachHeaders.ToList(),
                TargetSourceWeek = result.TargetSourceWeek,
                TargetSourceYear = result.TargetSourceYear,
                TargetSources = result.TargetSources,
                TargetTables = result.TargetTables?.Select(x => new TargetTable
                {
                    Title = x.Title,
                    Ip = x.Ip,
                    TargetRows = x.TargetRows?.Select(y => new TargetRow
                    {
                        Index = y.Index,
                        IsGoldStandard = y.IsGoldStandard,
                        ColumnValues = y.ColumnValues,
                        MediaId = y.MediaId,
                        MediaName = y.MediaName,
                        MediaUrl = y.MediaUrl,
                        MediaHref = CreateHref($"basep/basefr/{y.MediaUrl}/basics"),
                        PlatformType = y.PlatformType,
                        Time = y.Time,
                    })?.ToList()
                })?.ToList(),

                DemographicPopulationSource = result.DemographicPopulationSource,
                DemographicPopulationSum = result.DemographicPopulationSum,
                MenSum = result.MenSum,
                WomenSum = result.WomenSum,
                GenderAgePopulations = result.GenderAgePopulations?.Select(x => x.ToChild<GenderAgePopulationResult, GenderAgePopulation>()),
                DemographicTable = new DemographicTable
                {
                    PopulationSource = result.DemographicTable?.PopulationSource,
                    Population1680Source = result.DemographicTable?.Population1680Source,
                    HouseholdSource = result.DemographicTable?.HouseholdSource,
                    AverageIncomeSource = result.DemographicTable?.AverageIncomeSource,
                    DemographicTableRows = result.DemographicTable?.DemographicTableRows?.Select(x => new DemographicTableRow
                    {
                        Region = x.Region,
                        Population = x.Population,
                        Population1680 = x.Population1680,
                        Households = x.Households,
                        AverageIncome = x.AverageIncome
                    })
                }
            };
        }

        public async Task<FileResult> CreateExport(CreateExportQuery query)
        {
            CreateExport apiQuery = query.ToApiModel();

            await Task.Delay(1500);

            // The API model built above is passed to GetTempExportFile, which produces the
            // returned file, and the call waits 1.5 seconds before returning it.
            return LocalMockData.GetTempExportFile(apiQuery);
        }

        private TargetTable GetTargetTable(TargetTableResult x)
        {
            return new TargetTable
            {
                Title = x.Title,
                Ip = x.Ip,
                TargetRows = x.TargetRows?.Select(y => new TargetRow
                {
                    Index = y.Index,
                    IsGoldStandard = y.IsGoldStandard,
                    ColumnValues = y.ColumnValues,
                    MediaId = y.MediaId,
                    MediaName = y.MediaName,
                    MediaUrl = y.MediaUrl,
                    MediaHref = CreateHref($"basep/basefr/{y.MediaUrl}/basics"),
                    PlatformType = y.PlatformType,
                    Time = y.Time,
                })?.ToList()
            };
        }
    }
}
