/*
 * Builds the view models for the basics overview body in three variants (base, print and digital).
 * Each variant starts a view-model request and several chart-service requests together, waits for
 * all of them with Task.WhenAll, and then copies the results onto the view model. Gender data is
 * fetched twice, once for the medium and once with the filter flag set, and each response is
 * mapped into a male and a female doughnut. The base and print variants also rescale the medium's
 * gender reach and rebuild the age bars from per-label reach. The print variant adds advertiser,
 * subscription and heatmap data, and the digital variant adds only advertiser data.
 */
using Blazored.LocalStorage;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Builders;
using Belneno.Web.Constants;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.ServiceModel.Syndication;


namespace Belneno.Web.Services
{
    public partial class CommonService : ServiceBase, ICommonService
    {
        private readonly AppSettings settings;
        private readonly IApiHandler api;
        private readonly IChartService chart;
        private readonly FakeDataStore fake;
        /// <summary>
        /// Copied from ClientConfigurations once, in the constructor, so later changes to the
        /// settings object are not seen here.
        /// </summary>
        private readonly bool isDebugging;


        /// <summary>
        /// The url builder and navigation manager are passed straight to ServiceBase; the other
        /// dependencies are held in this class's fields.
        /// </summary>
        public CommonService(AppSettings settings, IApiHandler api, IChartService chart, FakeDataStore fake, IUrlBuilder url, NavigationManager nav) : base(url, nav)
        {
            this.settings = settings;
            this.api = api;
            this.chart = chart;
            this.fake = fake;

            isDebugging = this.settings.ClientConfigurations.IsDebugging;
        }

        /// <summary>
        /// Returns a fresh TViewModel filled with two doughnuts per gender (medium and filtered)
        /// and two age bar charts. The medium's gender reach is rescaled to its total reach, and
        /// its age bar values are rebuilt from DatapointsReach. Any faulted request makes the
        /// awaited Task.WhenAll throw, so no partly filled view model is returned.
        /// </summary>
        public async Task<TViewModel> GetBaseBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : BaseBasicsVM, new()
        {
            var vm = new TViewModel();
            GenderDoughnutChartData<long> mediaMaleChartModel = new(),
                                          mediaFemaleChartModel = new(),
                                          filteredMaleChartModel = new(),
                                          filteredFemaleChartModel = new();

            // Multiplier that turns a fractional Percentage into a whole-number slice value.
            int percentScale = 100;
            BarChartData<long> mediaAgeChartModel = new(0.9f),
                               filteredAgeChartModel = new(0.9f);


            // These calls are only started, not awaited, so the five requests overlap in time.
            var vmRequest = GetBaseBasicsModel<TViewModel>(request);
            var mediaChartModelRequest = chart.GetBasicsGenderChartData(request);
            var filteredChartModelRequest = chart.GetBasicsGenderChartData(request, true);

            var mediaAgeChartModelRequest = chart.GetBasicsAgeChart(request);
            var filteredAgeChartModelRequest = chart.GetBasicsAgeChart(request, true);


            // run requests concurrently & wait
            await Task.WhenAll(vmRequest, mediaChartModelRequest, filteredChartModelRequest, mediaAgeChartModelRequest, filteredAgeChartModelRequest);


            // awaiting requests
            vm = await vmRequest;

            var mediaChartModelResult = await mediaChartModelRequest;
            // One gender response feeds both doughnuts: true selects the male view and false the
            // female view of the same data.
            mediaMaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, true);
            mediaFemaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, false);

            var filteredChartModelResult = await filteredChartModelRequest;
            filteredMaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, true);
            filteredFemaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, false);

            // All tasks already finished in Task.WhenAll, so these awaits return at once.
            mediaAgeChartModel = await mediaAgeChartModelRequest;
            filteredAgeChartModel = await filteredAgeChartModelRequest;


            // Rescaling runs only when both gender reach figures are known and their sum is not
            // zero; otherwise the doughnuts keep the values mapped from the response.
            if (mediaMaleChartModel.Reach != null && mediaFemaleChartModel.Reach != null && mediaMaleChartModel.Reach + mediaFemaleChartModel.Reach != 0)
            {
                // The condition above guarantees this sum is non-null and non-zero, so the
                // division below cannot divide by zero.
                var totalGenderReach = mediaMaleChartModel.Reach + mediaFemaleChartModel.Reach;
                // Scale factor that makes the male and female reach add up to the medium's
                // TotalReach, e.g. TotalReach 1,200 over 400 + 600 = 1,000 gives 1.2.
                var reachScale = (double)mediaMaleChartModel.TotalReach! / totalGenderReach;
                var scaledMaleReach = (double)mediaMaleChartModel.Reach * reachScale;
                var scaledFemaleReach = (double)mediaFemaleChartModel.Reach * reachScale;

                // Casting to long truncates. For example, 333.6 becomes 333, so the two scaled
                // reaches can add up to slightly less than TotalReach.
                mediaMaleChartModel.Reach = (long)scaledMaleReach!;
                mediaFemaleChartModel.Reach = (long)scaledFemaleReach!;

                // Each doughnut holds two slices: the first is its own gender's share and the last
                // is the other gender's, so each chart reads the other model's Percentage for its
                // second slice. percentScale of 100 turns a fraction into whole percent, e.g. 0.4
                // becomes 40, with truncation rather than rounding.
                mediaMaleChartModel.Datapoints.First().Value = (long)(mediaMaleChartModel.Percentage! * percentScale)!;
                mediaMaleChartModel.Datapoints.Last().Value = (long)(mediaFemaleChartModel.Percentage! * percentScale)!;

                // Percentage is taken from the mapped models and not recomputed. Both reaches were
                // multiplied by the same factor, so their ratio is unchanged anyway.
                mediaFemaleChartModel.Datapoints.First().Value = (long)(mediaFemaleChartModel.Percentage! * percentScale)!;
                mediaFemaleChartModel.Datapoints.Last().Value = (long)(mediaMaleChartModel.Percentage! * percentScale)!;
            }


            // Replaces each medium age bar's Value with the rounded-up Reach of the first
            // DatapointsReach entry that has the same Label; for example, 1,234.2 becomes 1,235.
            // First() throws if a bar's label has no entry in DatapointsReach.
            mediaAgeChartModel.Datapoints.ForEach(x =>
            {
                x.Value = (long)Math.Ceiling(mediaAgeChartModel.DatapointsReach!
                    .Where(p => p.Label == x.Label).First().Reach);
            });


            // The filtered doughnuts are assigned exactly as mapped; only the medium doughnuts
            // were rescaled.
            vm.MediaMaleDoughnutChart = mediaMaleChartModel;
            vm.MediaFemaleDoughnutChart = mediaFemaleChartModel;
            vm.FilteredMaleDoughnutChart = filteredMaleChartModel;
            vm.FilteredFemaleDoughnutChart = filteredFemaleChartModel;

            // The filtered age chart keeps the values returned by the chart service; only the
            // medium age chart was rewritten above.
            vm.MediaAgeBarChart = mediaAgeChartModel;
            vm.FilteredAgeBarChart = filteredAgeChartModel;


            return vm;
        }


        /// <summary>
        /// Same flow as GetBaseBasicsBody, with three additions: an advertiser bar chart, a
        /// subscription line chart and heatmap values merged into the view model's MapNodes. Seven
        /// requests run together; the heatmap is fetched last because it needs data from the view
        /// model.
        /// </summary>
        public async Task<TViewModel> GetPrintBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new()
        {
            var vm = new TViewModel();
            GenderDoughnutChartData<long> mediaMaleChartModel = new(),
                                          mediaFemaleChartModel = new(),
                                          filteredMaleChartModel = new(),
                                          filteredFemaleChartModel = new();

            int percentScale = 100;
            BarChartData<long> mediaAgeChartModel = new(0.9f),
                               filteredAgeChartModel = new(0.9f),
                               advertiserChartModel = new(0.9f);

            LineChartData<long> subscriptionChartModel = new(false);
            List<HeatmapNodeModel> heatmapChartDatapoints = new();


            // Started without awaiting, so all seven requests below run at the same time.
            var vmRequest = GetPrintBasicsModel<TViewModel>(request);
            var mediaChartModelRequest = chart.GetBasicsGenderChartData(request);
            var filteredChartModelRequest = chart.GetBasicsGenderChartData(request, true);

            var mediaAgeChartModelRequest = chart.GetBasicsAgeChart(request);
            var filteredAgeChartModelRequest = chart.GetBasicsAgeChart(request, true);

            var advertiserChartModelRequest = chart.GetAdvertiserChartResult(request);
            var subscriptionChartModelRequest = chart.GetSubscriptionLineChart(request);


            // run requests concurrently & wait
            await Task.WhenAll(vmRequest, mediaChartModelRequest, filteredChartModelRequest, mediaAgeChartModelRequest, filteredAgeChartModelRequest, advertiserChartModelRequest, subscriptionChartModelRequest);


            // awaiting requests
            vm = await vmRequest;

            var mediaChartModelResult = await mediaChartModelRequest;
            mediaMaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, true);
            mediaFemaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, false);

            var filteredChartModelResult = await filteredChartModelRequest;
            filteredMaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, true);
            filteredFemaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, false);

            mediaAgeChartModel = await mediaAgeChartModelRequest;
            filteredAgeChartModel = await filteredAgeChartModelRequest;
            advertiserChartModel = await advertiserChartModelRequest;
            subscriptionChartModel = await subscriptionChartModelRequest;
            // This call waits until vmRequest has completed because it needs vm.MediaId, so it
            // runs after the parallel batch rather than inside it.
            heatmapChartDatapoints = await GetHeatmapResult(request, vm.MediaId);


            // Same rescaling rule as in the base body: skipped when either gender reach is null or
            // the two sum to zero.
            if (mediaMaleChartModel.Reach != null && mediaFemaleChartModel.Reach != null && mediaMaleChartModel.Reach + mediaFemaleChartModel.Reach != 0)
            {
                var totalGenderReach = mediaMaleChartModel.Reach + mediaFemaleChartModel.Reach;
                // For example, TotalReach 900 over 300 + 300 = 600 gives 1.5, so each gender's
                // reach becomes 450.
                var reachScale = (double)mediaMaleChartModel.TotalReach! / totalGenderReach;
                var scaledMaleReach = (double)mediaMaleChartModel.Reach * reachScale;
                var scaledFemaleReach = (double)mediaFemaleChartModel.Reach * reachScale;

                mediaMaleChartModel.Reach = (long)scaledMaleReach!;
                mediaFemaleChartModel.Reach = (long)scaledFemaleReach!;

                // The first slice is the model's own gender and the last is the other gender, so
                // each doughnut needs Datapoints to hold at least one entry for First() and
                // Last().
                mediaMaleChartModel.Datapoints.First().Value = (long)(mediaMaleChartModel.Percentage! * percentScale)!;
                mediaMaleChartModel.Datapoints.Last().Value = (long)(mediaFemaleChartModel.Percentage! * percentScale)!;

                mediaFemaleChartModel.Datapoints.First().Value = (long)(mediaFemaleChartModel.Percentage! * percentScale)!;
                mediaFemaleChartModel.Datapoints.Last().Value = (long)(mediaMaleChartModel.Percentage! * percentScale)!;
            }


            // Same per-label rebuild as in the base body, rounding each matching Reach up to a
            // whole number.
            mediaAgeChartModel.Datapoints.ForEach(x =>
            {
                x.Value = (long)Math.Ceiling(mediaAgeChartModel.DatapointsReach!
                    .Where(p => p.Label == x.Label).First().Reach);
            });


            vm.MediaMaleDoughnutChart = mediaMaleChartModel;
            vm.MediaFemaleDoughnutChart = mediaFemaleChartModel;
            vm.FilteredMaleDoughnutChart = filteredMaleChartModel;
            vm.FilteredFemaleDoughnutChart = filteredFemaleChartModel;

            vm.MediaAgeBarChart = mediaAgeChartModel;
            vm.FilteredAgeBarChart = filteredAgeChartModel;
            vm.AdvertiserHBarChart = advertiserChartModel;
            vm.SubscriptionLineChart = subscriptionChartModel;

            // A null or empty heatmap result leaves every MapNodes entry at the value supplied by
            // the print view-model request.
            if (heatmapChartDatapoints != null && heatmapChartDatapoints.Any())
            {
                foreach (var item in heatmapChartDatapoints)
                {
                    // SingleOrDefault throws if two map nodes share a Code and returns null when
                    // none matches, so heatmap items with unknown codes are ignored.
                    var matchingNode = vm.MapNodes
                        .SingleOrDefault(x => x.Code == item.Code);

                    // Only matched nodes are overwritten; nodes with no heatmap item keep their
                    // existing Value.
                    if (matchingNode != null)
                        matchingNode.Value = item.Value;
                }
            }


            return vm;
        }


        /// <summary>
        /// Lighter variant of the basics body: it adds only an advertiser bar chart to the gender
        /// and age charts. It skips the reach rescaling, the per-label age rewrite, the
        /// subscription chart and the heatmap, so every chart holds the values as mapped or
        /// returned by the chart service.
        /// </summary>
        public async Task<TViewModel> GetDigitalBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new()
        {
            var vm = new TViewModel();
            GenderDoughnutChartData<long> mediaMaleChartModel = new(),
                                          mediaFemaleChartModel = new(),
                                          filteredMaleChartModel = new(),
                                          filteredFemaleChartModel = new();

            BarChartData<long> mediaAgeChartModel = new(0.9f),
                               filteredAgeChartModel = new(0.9f),
                               advertiserChartModel = new(0.9f);


            // Six requests are started here and awaited together below.
            var vmRequest = GetDigitalBasicsModel<TViewModel>(request);
            var mediaChartModelRequest = chart.GetBasicsGenderChartData(request);
            var filteredChartModelRequest = chart.GetBasicsGenderChartData(request, true);

            var mediaAgeChartModelRequest = chart.GetBasicsAgeChart(request);
            var filteredAgeChartModelRequest = chart.GetBasicsAgeChart(request, true);

            var advertiserChartModelRequest = chart.GetAdvertiserChartResult(request);


            // run requests concurrently & wait
            await Task.WhenAll(vmRequest, mediaChartModelRequest, filteredChartModelRequest, mediaAgeChartModelRequest, filteredAgeChartModelRequest, advertiserChartModelRequest);


            // awaiting requests
            vm = await vmRequest;

            var mediaChartModelResult = await mediaChartModelRequest;
            mediaMaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, true);
            mediaFemaleChartModel = chart.MapBasicsGenderChartData(mediaChartModelResult, false);

            var filteredChartModelResult = await filteredChartModelRequest;
            filteredMaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, true);
            filteredFemaleChartModel = chart.MapBasicsGenderChartData(filteredChartModelResult, false);

            mediaAgeChartModel = await mediaAgeChartModelRequest;
            filteredAgeChartModel = await filteredAgeChartModelRequest;
            advertiserChartModel = await advertiserChartModelRequest;


            // No rescaling happens in this variant, so the medium doughnuts keep the reach and
            // slice values produced by MapBasicsGenderChartData.
            vm.MediaMaleDoughnutChart = mediaMaleChartModel;
            vm.MediaFemaleDoughnutChart = mediaFemaleChartModel;
            vm.FilteredMaleDoughnutChart = filteredMaleChartModel;
            vm.FilteredFemaleDoughnutChart = filteredFemaleChartModel;

            // Both age charts keep the chart service's values unchanged.
            vm.MediaAgeBarChart = mediaAgeChartModel;
            vm.FilteredAgeBarChart = filteredAgeChartModel;
            vm.AdvertiserHBarChart = advertiserChartModel;


            return vm;
        }
    }
}
