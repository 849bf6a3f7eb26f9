/*
 * Builds the home page view model from two reach endpoints: one for top lists and one for a ranked
 * brand list. GetHomeBody starts both requests before awaiting either, so they run at the same
 * time. Each loader maps the API result into view models and adds a link built from each item's
 * media URL. The brand loader also turns each brand's platform entries into a fixed list of three
 * platforms.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using System.Text;

namespace Belneno.Web.Services
{
    public class HomeService : ServiceBase, IHomeService
    {
        private readonly AppSettings settings;
        private readonly IApiHandler api;
        private readonly FakeDataStore fake;
        private readonly bool isDebugging;

        public HomeService(AppSettings settings, IApiHandler api, IUrlBuilder url, FakeDataStore fake, NavigationManager nav) : base(url, nav)
        {
            this.settings = settings;
            this.api = api;
            this.fake = fake;
            this.isDebugging = this.settings.ClientConfigurations.IsDebugging;
        }

        public async Task<HomeVM> GetHomeBody(TotalReachQuery totalReachQuery)
        {
            var vm = new HomeVM();
            var topLists = new HomeTopModel();
            var totalLists = new HomeBrandModel();

            Task<HomeTopModel> topRequest = this.GetTopListAsync();
            Task<HomeBrandModel> totalRequest = GetTotalListAsync(totalReachQuery);
            // Both results are ready after WhenAll, so the awaits below only unwrap them. If
            // either request faults, WhenAll throws first.
            await Task.WhenAll(topRequest, totalRequest);
            topLists = await topRequest;
            totalLists = await totalRequest;

            vm.TopListModel = topLists;
            vm.TotalListsModel = totalLists;

            return vm;
        }

        private async Task<HomeTopModel> GetTopListAsync()
        {
            var topLists = new HomeTopModel();
            var apiResult = new HomeTopResult();
            string url = $"discovery/reach/toplists";
            apiResult = await this.api.GetData<HomeTopResult>(url);
            topLists = new HomeTopModel
            {
                Source = apiResult?.Source,
                Items = apiResult?.TopLists.Select(x => new TopListModel
                {
                    Title = x.Title,
                    PlatformCode = x.PlatformCode,
                    TopListItems = x.Items?.Select(y => new TopListItemModel
                    {
                        Title = y.Title,
                        Reach = y.Reach,
                        SubTitle = y.SubTitle,
                        MediaUrl = y.MediaUrl,
                        Href = CreateHref("basep/basefr/" + y.MediaUrl + "/basics")
                    }).ToList()
                }).ToList()
            };
            return topLists;
        }

        private async Task<HomeBrandModel> GetTotalListAsync(TotalReachQuery totalReachQuery)
        {
            var totalLists = new HomeBrandModel();
            var apiResult = new HomeBrandResult();
            string urlParams = totalReachQuery.AsQuery();
            // The text from AsQuery is appended straight after the path, and no separator is added
            // here.
            string url = new StringBuilder("discovery/reach/brands").Append(urlParams).ToString();
            // These names decide which platforms every brand shows and in what order, whatever the
            // backend returns.
            var platforms = new string[] { "Dagspress", "Tidskrifter", "Totaldigital" };

            apiResult = await this.api.GetData<HomeBrandResult>(url);
            totalLists = new HomeBrandModel()
            {
                Source = apiResult?.Source,
                TotalLists = apiResult?.Items.Select(x => new HomeBrandItemModel
                {
                    Id = x.Id,
                    DayReach = x.DayReach,
                    MediaUrl = x.MediaUrl,
                    Href = CreateHref("basep/basefr/" + x.MediaUrl + "/basics"),
                    ImageAlt = x.ImageAlt,
                    ImageSrc = x.ImageSrc,
                    Name = x.Name,
                    Ranking = x.Ranking,
                    IsGoldStandard = x.IsGoldStandard,
                    WeekReach = x.WeekReach,

                    Platforms = platforms.Select(p =>
                    {
                        // Names are matched case-insensitively. A missing platform becomes a new
                        // empty placeholder, and two matches would make SingleOrDefault throw.
                        var platform = x.Platforms.SingleOrDefault(x => x.Name.ToLower() == p.ToLower()) ?? new HomeBrandResultPlatform();
                        return new HomeBrandPlatform
                        {
                            Name = p,
                            IsBackendData = !string.IsNullOrEmpty(platform.Name),
                            MediaUrl = platform.MediaUrl,
                            DayReach = platform.DayReach,
                            WeekReach = platform.WeekReach
                        };
                    }).ToList()
                }).ToList()
            };

            return totalLists;
        }



    }
}
