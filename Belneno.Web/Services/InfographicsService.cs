/*
 * Builds per-media infographic data for an overview page by turning each selected media into API
 * or chart-service requests and shaping the answers into table, chart and view models. Each public
 * method takes the same request and media list, fans out one concurrent call per media with
 * Task.WhenAll, then drops empty answers. The interest, spending and reach methods build relative
 * URLs from the media name with spaces turned into hyphens plus its media type description, and
 * append the request's query-string form for filtered calls. The circulation and coverage methods
 * instead write media fields onto the shared request object and hand it to the chart or common
 * service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using Belneno.Shared.Models;
using Belneno.Web.Models;
using Belneno.Web.Utilities;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Extensions;

namespace Belneno.Web.Services
{
    public class InfographicsService : IInfographicsService
    {
        private readonly AppSettings               settings;
        private readonly IApiHandler               api;
        private readonly IChartService             chart;
        private readonly ICommonService            common;
        private readonly FakeDataStore             fake;
        /// <summary>
        /// Read once from client configuration at construction, so later configuration changes are
        /// not seen by this instance.
        /// </summary>
        private readonly bool                      isDebugging;

        public InfographicsService(AppSettings settings, FakeDataStore fake, ICommonService common, IApiHandler api, IChartService chart)
        {
            this.settings    = settings;
            this.fake        = fake;
            this.api         = api;
            this.chart       = chart;
            this.common      = common;
            isDebugging      = this.settings.ClientConfigurations.IsDebugging;
        }
        
        /// <summary>
        /// Returns one InterestTable per media whose print basics call gave a result; a media named
        /// "Local News" is requested as "basics/print/Local-News/{platform}" with the query
        /// appended.
        /// </summary>
        public async Task<IList<InterestTable>?> GetInterestResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias)
		{
            // The query-string form of the request; its filters are appended to each media URL.
            var query       = request?.ObjectAsQueryString();
            // All media requests run concurrently, and the results array keeps the order of the
            // media list.
            var tables      = await Task.WhenAll(medias.Select(x => {
                var mediaFriendly = x.Name.Replace(" ", "-");
				var mediaPlatform = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
				var relativeUrl   = new StringBuilder("basics/print").Append($"/{mediaFriendly}").Append($"/{mediaPlatform}").ToString();
				// The base URL has no "?", so the query is appended as is; if it did, any "?" in
				// the query would become "&" so it joins the existing parameters.
				var filteredUrl   = new StringBuilder().Append(relativeUrl).AppendIfElse(relativeUrl.Contains("?"), query.Replace("?", "&"), query).ToString();

                return api.GetDataIgnoreCase<PrintBasicsResult>(filteredUrl);
            }));
	        
            // Null responses are skipped, so the list can be shorter than the media list. When
            // SesameInterests or FilteredSesameInterests is null, the matching row list is left
            // null rather than empty.
            return tables.Where(x => x != null)
                         .Select(x => new InterestTable {
                            MediaId                  = x!.MediaId,
                            MediaName                = x!.MediaName,

                            InterestTableRows         = x!.SesameInterests?
                                                            .Select(e => 
                                                                new InterestTableRow {
                                                                    Label       = e.Name,
                                                                    Index       = e.Index,
                                                                    Reach       = e.Value })
                                                            .ToList()!,

                            // Where the data comes from
                            Source                   = x!.SesameInterestsSource,

                            FilteredInterestTableRows = x?.FilteredSesameInterests?
                                                            .Select(e => 
                                                                new InterestTableRow {
                                                                    Label       = e.Name,
                                                                    Index       = e.Index,
                                                                    Reach       = e.Value })
                                                            .ToList()!,
                       }).ToList();
        }

        /// <summary>
        /// Same request flow as GetInterestResults against the same print basics endpoint, but maps
        /// the SesameSpending lists into spending rows with Amount taken from each item's Value.
        /// </summary>
        public async Task<IList<SpendingTable>?> GetSpendingResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias)
		{
            var query       = request?.ObjectAsQueryString();
            var tables      = await Task.WhenAll(medias.Select(x => {
                var mediaFriendly = x.Name.Replace(" ", "-");
				var mediaPlatform = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
				var relativeUrl   = new StringBuilder("basics/print").Append($"/{mediaFriendly}").Append($"/{mediaPlatform}").ToString();
				var filteredUrl   = new StringBuilder().Append(relativeUrl).AppendIfElse(relativeUrl.Contains("?"), query.Replace("?", "&"), query).ToString();

                return api.GetDataIgnoreCase<PrintBasicsResult>(filteredUrl);
            }));

	        // Media with no response are dropped; null spending lists give null Rows or
	        // FilteredRows.
	        return tables.Where(x => x != null)
	                     .Select(x => new SpendingTable {
	                        MediaId                  = x!.MediaId,
	                        MediaName                = x!.MediaName,

                            Rows                     = x!.SesameSpending?
                                                         .Select(e => 
                                                             new SpendingTableRow {
                                                                 Label  = e.Name,
                                                                 Index  = e.Index,
                                                                 Amount = e.Value })
                                                         .ToList()!,

                            Source                   = x!.SesameSpendingSource,

                            FilteredRows             = x?.FilteredSesameSpending?
                                                         .Select(e => 
                                                             new SpendingTableRow {
                                                                 Label  = e.Name,
                                                                 Index  = e.Index,
                                                                 Amount = e.Value })
                                                         .ToList()!,
	                   }).ToList();
		}

        /// <summary>
        /// Runs two concurrent batches per media, reach table rows and reach chart datapoints, and
        /// combines them into one result whose table rows and chart points span all media.
        /// </summary>
        public async Task<InfographicsReachResult?> GetReachResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias)
        {
            var query         = request?.ObjectAsQueryString();

            // For each of the medias, fetch their reach table data
            var tableRowTasks = medias.Select(async x => 
            {
                var mediaFriendly = x.Name.Replace(" ", "-");
				var mediaPlatform = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
				var relativeUrl   = new StringBuilder("reachs").Append($"/{mediaFriendly}").Append($"/{mediaPlatform}").ToString();
				var filteredUrl   = new StringBuilder().Append(relativeUrl).AppendIfElse(relativeUrl.Contains("?"), query.Replace("?", "&"), query).ToString();

				// The unfiltered total is always fetched from the plain URL, while the filtered
				// call only depends on IsSidebarTargetAudienceFiltered.
				var res           = await api.GetDataIgnoreCase<ReachResult>(relativeUrl);
				var fRes          = await api.GetDataIgnoreCaseIf<ReachResult>(request.IsSidebarTargetAudienceFiltered, filteredUrl);

                // Return if we didn't get anything
                if (res?.ReachItems == null) {
                    return null;
                }
                
                // Filtered items are appended after the totals, so a media yields its base rows
                // followed by its target-audience rows, each labelled "{SurveyName} - {media}".
                return ((IEnumerable<ReachItem>?)(fRes?.ReachItems == null 
                    ? res.ReachItems 
                    : res.ReachItems.Concat(fRes.ReachItems)))
                       .Select(a => new ReachTableRow {
                            Reach          = a.Reach,
                            ReachPercentage = a.ReachPct,
                            PageViews       = a.PageViews,
                            Source         = new StringBuilder($"{a.SurveyName}").Append($" - {mediaFriendly}").ToString()
                       });

            }).Where(x => x != null);

            // Builds the chart series for one media: total reach points first, then
            // target-audience points labelled with " (målgrupp)", or null when the unfiltered
            // chart call returns nothing.
            async Task<IEnumerable<ReachLineChartDatapoint>?> chartDPRequest(MediaResult x)
            {
                // Dailies and magazines get period "H" and MediaGroupId=1; every other media type
                // gets period "T1".
                var isNewspaper       = MediaTypeHelper.IsMediaType(x.MediaTypeId, MediaTypes.Dailies, MediaTypes.Magazines);
                var friendlyMediaName = x.Name.Replace(" ", "-");
				var platform          = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
                // The chart window runs from the date five years before now to today.
                var chartYears        = 5;
				var relativeUrl   = new StringBuilder("charts/ReachSpline")
                                            .Append($"?{nameof(friendlyMediaName)}={Uri.EscapeDataString(friendlyMediaName)}")
                                            .Append($"&{nameof(platform)}={platform}")
                                            .Append($"&FromDate={DateTime.Now.AddYears(-chartYears).Date}")
                                            .Append($"&ToDate={DateTime.Now.Date}")
											.AppendIf(isNewspaper, "&selectedPeriod=H")
											.AppendIf(isNewspaper, "&MediaGroupId=1")
											.AppendIf(!isNewspaper, "&selectedPeriod=T1")
                                            .ToString();

				// Here the base URL already has "?", so a "?" in the request query is replaced by
				// "&" before appending.
				var filteredUrl   = new StringBuilder().Append(relativeUrl).AppendIfElse(relativeUrl.Contains("?"), query.Replace("?", "&"), query).ToString();

				var result        = await api.GetDataIgnoreCase<ReachLineChartResult>(relativeUrl);
	            if (result == null) {
		            return null;
	            }
				// Only requested after the base result is known to exist; a null filtered result
				// is replaced by an empty one so the target-audience part adds no points.
				var fResult       = await api.GetDataIgnoreCaseIf<ReachLineChartResult>(request.IsSidebarTargetAudienceFiltered, filteredUrl);

	            var reachLineChartResult = fResult ?? new ReachLineChartResult();

	            // Year, tertial and month points are concatenated in that order for both parts.
	            // The Source label adds a suffix for each keyword found, so a point from an
	            // "Internet Tertial" source on "Local-News" becomes "Local-News - Internet -
	            // Tertial".
	            var datapointSet =
		            // Total viewers
		            new List<LineChartResultDatapoint>()
			            .ConcatIfAny(result.ReachYearDataPoints)
			            .ConcatIfAny(result.ReachTertialDataPoints)
			            .ConcatIfAny(result.ReachMonthDataPoints)
			            .Select(x => new ReachLineChartDatapoint {
				            Date = x.Date,
				            Value = new ChartTimeLineData<long> {
					            Date = x.Date,
					            Value = x.Value,
				            },
				            OverrideLabel = false,
				            Source = new StringBuilder(friendlyMediaName)
							            .AppendIf(x.Source.Contains("Internet"), " - Internet")
							            .AppendIf(x.Source.Contains("Helår"), " - Helår")
							            .AppendIf(x.Source.Contains("Tertial"), " - Tertial")
							            .ToString()
			            })
			            .ConcatIfAny(
						// Target audience
						Array.Empty<LineChartResultDatapoint>()
				            .ConcatIfAny(reachLineChartResult.ReachYearDataPoints)
				            .ConcatIfAny(reachLineChartResult.ReachTertialDataPoints)
				            .ConcatIfAny(reachLineChartResult.ReachMonthDataPoints)
				            .Select(x => new ReachLineChartDatapoint {
					            Date = x.Date,
					            Value = new ChartTimeLineData<long> {
						            Date = x.Date,
						            Value = x.Value,
					            },
					            OverrideLabel = false,
					            Source = new StringBuilder(friendlyMediaName)
							            .AppendIf(x.Source.Contains("Internet"), " - Internet")
							            .AppendIf(x.Source.Contains("Helår"), " - Helår")
							            .AppendIf(x.Source.Contains("Tertial"), " - Tertial")
							            .Append(" (målgrupp)")
							            .ToString()
			            })
		            );

	            return datapointSet;
			}

			// Process all the requests
			var tableRequests = Task.WhenAll(tableRowTasks);
            // Chart requests for all media run alongside the table requests; both batches are
            // awaited together before their results are read.
            var chartRequests = Task.WhenAll(medias.Select(chartDPRequest).Where(x => x != null));
            await Task.WhenAll(tableRequests, chartRequests);

            // Get the results
            var tableResults  = await tableRequests;
			var dp            = await chartRequests;

            // Chart setup
            var cdp           = dp?.Where(x => x != null).SelectMany(x => x).OrderBy(x => x.Label).ThenBy(x => x.Date);
            // Axis labels are the distinct short dates in that sorted order, so a date appearing
            // in several series is listed once at its first position.
            var uniqueDate    = cdp?.Select(x => x.Date.ToShortDateString()).Distinct().ToArray();

			return new InfographicsReachResult()
			{
				ReachTable = new ReachTable
				{
					Rows = tableResults.Where(x => x != null).SelectMany(x => x)?.ToList()
				},
				ReachChart = new LineChartData<ChartTimeLineData<long>>(false)
				{
					Datapoints = cdp,
					Labels     = cdp == null ? null : uniqueDate
				}
			};
		}			

		/// <summary>
		/// Returns one CirculationVM per media holding its TS bar chart and subscription pie chart,
		/// keeping only models where at least one chart has datapoints.
		/// </summary>
		public async Task<List<CirculationVM>> GetCirculationResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias)
        {
            // Loop over each media
            var tasks           = medias.Select(async x => {
                var mediaFriendly = x.Name.Replace(" ", "-");
                var mediaPlatform = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
                // The same request instance is updated for each media before it is passed to the
                // chart service, so the chart calls receive that object with these fields set.
                request.MediaFriendly = mediaFriendly;
                request.MediaPlatform = mediaPlatform;
                
                var vm               = new CirculationVM();

                // Both chart calls are started before either is awaited, so they run concurrently.
                var barRequest       = chart.GetTsBarChart(request);  
                var subRequest       = chart.GetSubscriptionPieChart(request);

                await Task.WhenAll(barRequest, subRequest);

                vm.TsBarChart             = await barRequest;
                vm.SubscriptionPieChart   = await subRequest;
                // The display name keeps its original spacing, unlike the hyphenated form sent in
                // the request.
                vm.InfographicsName       = x.Name;

				return vm;
            }).Where(x => x != null).ToList();

            // An empty media list yields an empty list without calling the chart service.
            if (tasks.IsNullOrEmpty()) {
                return await Task.FromResult(new List<CirculationVM>());
            }

            var results = await Task.WhenAll(tasks);

            // A view model with neither bar nor pie datapoints is left out, so the result can have
            // fewer entries than there are media.
            return results?.Where(x => x != null && (x.AnyTsBarChartDatapoints || x.AnySubscriptionPieChartDatapoints)).ToList() ?? new List<CirculationVM>();
        }


        /// <summary>
        /// Returns the household body from the common service for each media, in media order, after
        /// setting that media's friendly name and platform on the shared request.
        /// </summary>
        public async Task<List<HouseholdVM>> GetCoverageResults(OverviewBodyRequest request, IEnumerable<MediaResult> medias)
        {
            // Loop over each media
            var tasks           = medias.Select(async x => {
                var mediaFriendly = x.Name.Replace(" ", "-");
                var mediaPlatform = MediaTypeHelper.GetMediaType(x.MediaTypeId).GetDescription();
                request.MediaFriendly = mediaFriendly;
                request.MediaPlatform = mediaPlatform;

                return await common.GetHouseholdBody(request);

            }).Where(x => x != null).ToList();

            // With no media the result is an empty list and the common service is not called.
            if (tasks.IsNullOrEmpty()) {
                return await Task.FromResult(new List<HouseholdVM>());
            }

            var results = await Task.WhenAll(tasks);

            // Results are returned as given by the common service, with no filtering of null or
            // empty entries.
            return results?.ToList() ?? new List<HouseholdVM>();
        }

    }
}
