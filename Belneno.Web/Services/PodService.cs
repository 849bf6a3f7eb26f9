/*
 * Builds the view models for the podcast pages and sends podcast CSV export requests, fetching
 * data through the API handler and line charts through the chart service. Page builders start
 * every independent request first, join them with Task.WhenAll, and only then read each result, so
 * the calls run concurrently instead of one after another. Private helpers load the detail record
 * for a podcast, supplier or network. For a podcast, its URL-encoded RSS feed is also parsed into
 * description, cover, date and episode data. Link paths for table rows come from CreateHref in the
 * base class.
 */
using Belneno.Shared.Models.Radio.Requests;
#nullable disable
using System.Globalization;
using System.ServiceModel.Syndication;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using Bogus;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services;

/// <summary>
/// Public members serve as page-level entry points. Each one either returns a finished view model
/// or passes through a CSV file result from the API.
/// </summary>
public class PodService : ServiceBase, IPodService
{
    /// <summary>
    /// Injected collaborators. api performs all HTTP reads and posts, and chart builds every line
    /// chart shown on these pages.
    /// </summary>
    private readonly AppSettings settings;
    private readonly IApiHandler api;
    private readonly IChartService chart;
    private readonly bool isDebugging;

    /// <summary>
    /// url and nav go to the base class, which uses them in CreateHref when building row links.
    /// </summary>
    public PodService(AppSettings settings, IApiHandler api, IChartService chart, IUrlBuilder url,
        NavigationManager nav) : base(url, nav)
    {
        this.settings = settings;
        this.api = api;
        this.chart = chart;
        this.isDebugging = this.settings.ClientConfigurations.IsDebugging;
    }

    /// <summary>
    /// Exports with the full filter as given: the query is converted to its API model unchanged and
    /// posted to the CSV endpoint.
    /// </summary>
    public async Task<FileResult> Export(PodFilterQuery query)
    {
        var apiModel = query.ToApiModel();
        return await api.PostData<SearchPodRequest, FileResult>("podcast/v1/podcasts/csv", apiModel);
    }

    /// <summary>
    /// Starts from the API model of a default query and sets only the podcast id from the filter.
    /// The week and year range is copied only when isFiltered is true; otherwise the defaults of an
    /// empty query stay in place.
    /// </summary>
    public async Task<FileResult> Export(bool isFiltered, FilterRadio filter)
    {
        var apiModel = new PodFilterQuery().ToApiModel();
        apiModel.PodcastId = filter.Id;
        if (isFiltered)
        {
            apiModel.FromWeek = filter.FromWeek;
            apiModel.ToWeek = filter.ToWeek;
            apiModel.FromYear = filter.FromYear;
            apiModel.ToYear = filter.ToYear;
        }

        return await api.PostData<SearchPodRequest, FileResult>("podcast/v1/podcasts/csv", apiModel);
    }

    /// <summary>
    /// Keeps only the network id from the filter's API model, plus the week and year range when
    /// isFiltered is true. Any other fields of the filter are dropped.
    /// </summary>
    public async Task<FileResult> Export(bool isFiltered, PodFilterQuery filter)
    {
        var filterQuery = filter.ToApiModel();
        var apiModel = new PodFilterQuery().ToApiModel();
        apiModel.NetworkId = filterQuery.NetworkId;
        if (isFiltered)
        {
            apiModel.FromWeek = filterQuery.FromWeek;
            apiModel.ToWeek = filterQuery.ToWeek;
            apiModel.FromYear = filterQuery.FromYear;
            apiModel.ToYear = filterQuery.ToYear;
        }

        return await api.PostData<SearchPodRequest, FileResult>("podcast/v1/podcasts/csv", apiModel);
    }

    /// <summary>
    /// Posts a request that is already in API form to the same CSV endpoint the other overloads
    /// use.
    /// </summary>
    public async Task<FileResult> Export(SearchPodRequest request)
    {
        return await api.PostData<SearchPodRequest, FileResult>("podcast/v1/podcasts/csv", request);
    }

    /// <summary>
    /// Returns the current listener period; GetSearchBody uses its Week and Year as fallbacks.
    /// </summary>
    public async Task<PodPeriodResult> GetCurrentPodPeriod()
    {
        return await api.GetData<PodPeriodResult>("podcast/v1/listeners/current", true);
    }

    /// <summary>
    /// Builds the podcast search page. The rows, period and news requests and the five chart
    /// requests start first. Suppliers are then awaited, because the network lookup needs their
    /// ids. Everything else is joined afterwards.
    /// </summary>
    public async Task<SearchPodVM> GetSearchBody(PodFilterQuery query)
    {
        var hasPaging = false;

        var bogus = new Faker<PodNewsModel>()
            .RuleFor(x => x.Id, x => Guid.NewGuid())
            .RuleFor(x => x.Title, x => x.Hacker.Phrase())
            .RuleFor(x => x.Summary, x => x.Random.Words(50))
            .RuleFor(x => x.HtmlText,
                x => new StringBuilder("<p>").Append(x.Lorem.Paragraphs(2, "\n\n")).Append("</p>").ToString()
                    .Replace("\n\n", "</p><p>"))
            .RuleFor(x => x.Author, x => x.Person.FullName)
            .RuleFor(x => x.PublishedOn, x => x.Date.Past(1))
            .Generate(3)
            .ToArray();

        var bogusNews = new PagedResult<PodNewsModel>
        {
            Items = bogus
        };

        hasPaging = false;

        var model = new SearchPodVM();
        var suppliers = new Dictionary<Guid, string>();
        var networks = new Dictionary<Guid, string>();
        var podcasts = new Dictionary<Guid, string>();
        var rows = new PagedResult<PodTargetRow>();
        var news = new PagedResult<PodNewsModel>();
        var period = new PodPeriodResult();

        // The query string is appended straight after the path, so it has to carry its own
        // separator.
        var apiModel = query.ToApiModel();
        var rowParams = new StringBuilder("podcast/v1/podcasts/rows").Append(apiModel.ObjectAsQueryString())
            .ToString();

        var rowsRequest = api.GetData<PagedResult<PodTargetRow>>(rowParams, true);
        var periodRequest = api.GetData<PodPeriodResult>("podcast/v1/listeners/current", true);

        // The news block on this page is fixed at three items, whatever the page query asks for.
        var newsParams = new StringBuilder("podcast/v1/news").Append(new PodNewsFilterQuery
        {
            Size = "3"
        }.ToApiModel().ObjectAsQueryString().ToString()).ToString();

        var newsRequest =
            api.GetDataIf<PagedResult<PodNewsModel>>(!hasPaging, newsParams,
                true);

        // Fixed network ids, each paired with one chart card title further down in the same order.
        var networkId1 = new Guid("0d60154d-4998-47b5-d8eb-08da752edf7e");
        var networkId2 = new Guid("4547b65d-ccf7-469c-d8ec-08da752edf7e");
        var networkId3 = new Guid("b3222a28-d195-433c-d8f1-08da752edf7e");
        var networkId4 = new Guid("ceea7ef7-5fb7-4b75-8718-85c7d09cf071");
        var networkId5 = new Guid("c26a4374-210b-4338-d8ed-08da752edf7e");

        // These tasks are started here and not awaited until the later WhenAll, so all five charts
        // load alongside the other requests.
        var networkReachChartRequest1 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId1 });
        var networkReachChartRequest2 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId2 });
        var networkReachChartRequest3 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId3 });
        var networkReachChartRequest4 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId4 });
        var networkReachChartRequest5 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId5 });

        suppliers = await api.GetData<Dictionary<Guid, string>>("podcast/v1/suppliers", true);

        // With no supplier in the query, networks are gathered for every supplier. Without this,
        // the network list would be limited to the one selected supplier.
        if (string.IsNullOrEmpty(query.Supplierid))
        {
            // One request per supplier, all started at once by Select and awaited together by
            // WhenAll. For three suppliers that means three concurrent calls.
            var networksBySupplierRequests = suppliers.Select(async x =>
                await api.GetData<Dictionary<Guid, string>>($"podcast/v1/suppliers/{x.Key}/networks", true));

            var networksBySupplier =
                await Task.WhenAll(networksBySupplierRequests);

            // Flattens the per-supplier dictionaries into one. ToDictionary throws on a duplicate
            // key, so a network id must appear under only one supplier.
            networks = networksBySupplier.SelectMany(x => x)
                .ToDictionary(x => x.Key, x => x.Value);
        }
        else
        {
            networks = await api.GetData<Dictionary<Guid, string>>($"podcast/v1/suppliers/{query.Supplierid}/networks", true);
        }

        // The full podcast list is used only when both network and supplier are empty. If just one
        // is set, the other is sent as an empty parameter, e.g. networkId=&supplierid=abc.
        var podCastsRequest = string.IsNullOrEmpty(query.Networkid) && string.IsNullOrEmpty(query.Supplierid)
            ? api.GetData<Dictionary<Guid, string>>("podcast/v1/podcasts", true)
            : api.GetData<Dictionary<Guid, string>>(
                $"podcast/v1/podcasts?networkId={query.Networkid}&supplierid={query.Supplierid}", true);
        
        // If any joined task faults, WhenAll throws here. Otherwise the awaits below return
        // results that are already complete.
        await Task.WhenAll(podCastsRequest, rowsRequest, newsRequest, periodRequest, networkReachChartRequest1, networkReachChartRequest2, networkReachChartRequest3, networkReachChartRequest4, networkReachChartRequest5);
        
        podcasts = await podCastsRequest;
        rows = await rowsRequest;
        news = !hasPaging ? await newsRequest : bogusNews;
        period = await periodRequest;
        
        var networkReachChart1 = await networkReachChartRequest1;
        var networkReachChart2 = await networkReachChartRequest2;
        var networkReachChart3 = await networkReachChartRequest3;
        var networkReachChart4 = await networkReachChartRequest4;
        var networkReachChart5 = await networkReachChartRequest5;
        
        model = new SearchPodVM
        {
            CurrentWeek = int.TryParse(query.Week, out var queryWeek) ? queryWeek : period.Week,
            CurrentYear = int.TryParse(query.Year, out var queryYear) ? queryYear : period.Year,
            Suppliers = suppliers,
            Networks = networks,
            Podcasts = podcasts,
            PagedTargetRows = rows,
            PodNewsPaged = news,
            ReachChartCards = new List<ReachChartCard>()
            {
                new ReachChartCard
                {
                    Title = "Sveriges Radio Total Teknisk Medieräckvidd", ReachChart = networkReachChart1
                },
                new ReachChartCard
                {
                    Title = "Acast Total Teknisk Medieräckvidd", ReachChart = networkReachChart2
                },
                new ReachChartCard
                {
                    Title = "Podspace Total Teknisk Medieräckvidd", ReachChart = networkReachChart3
                },
                new ReachChartCard
                {
                    Title = "Nordic Entertainment Group Total Teknisk Medieräckvidd", ReachChart = networkReachChart4
                },
                new ReachChartCard
                {
                    Title = "Podplay Total Teknisk Medieräckvidd", ReachChart = networkReachChart5
                }
            }
        };

        // Each row gets a link to its podcast page, built from its PodcastId, but only when there
        // are rows.
        if (model.PagedTargetRows?.Items?.Any() ?? false)
        {
            model.PagedTargetRows.Items.ToList().ForEach(x => x.PodcastHref = CreateHref($"poddindex/podcast/{x.PodcastId}"));
        }

        // Year choices run from 2017 up to and including the current year from the server clock.
        for (var i = 2017; i <= DateTime.Now.Year; i++)
        {
            model.Years.Add(i);
        }

        // Week choices 1 through 53, keyed by number with a display label.
        for (var i = 1; i <= 53; i++)
        {
            model.Weeks.Add(i, $"Vecka {i}");
        }

        return model;
    }

    public async Task<Dictionary<Uri, string>> GetSearched(string searchTerm)
    {
        // The search term is URL encoded, so characters such as '&' or '#' stay part of the
        // filter value.
        var url = "podcast/v1/selections?filter=" + Uri.EscapeDataString(searchTerm ?? string.Empty);

        // A null response is treated as no matches, so the method returns an empty dictionary.
        var result = await api.GetData<Dictionary<string, string>>(url, true) ?? new Dictionary<string, string>();

        // Each key becomes a Uri. Its display text gets a suffix based on the path prefix. For
        // example, a key starting "/poddindex/network" turns "Name" into "Name (Publicist)". Keys
        // with any other prefix keep the plain value.
        return result.ToDictionary(x => new Uri(x.Key), x => x.Value switch
        {
            var _ when x.Key.StartsWith("/poddindex/podcast") => $"{x.Value} (Podcast)",
            var _ when x.Key.StartsWith("/poddindex/supplier") => $"{x.Value} (Distributör)",
            var _ when x.Key.StartsWith("/poddindex/network") => $"{x.Value} (Publicist)",
            _ => x.Value
        });
    }

    /// <summary>
    /// Builds the single-podcast page: details and feed data from GetPodModel, plus reach and
    /// stream charts for the same filter.
    /// </summary>
    public async Task<PodVM> GetPodVM(FilterRadio filter)
    {
        var vm = new PodVM();
        var reachChart = new LineChartData<long>(false);
        var streamChart = new LineChartData<long>(false);

        var vmRequest = GetPodModel(filter);

        var reachChartRequest = chart.GetPodReachLineChart(filter);
        var streamChartRequest = chart.GetPodStreamLineChart(filter);

        // The three tasks run concurrently; the charts are attached to the model only after all
        // three have finished.
        await Task.WhenAll(vmRequest, reachChartRequest, streamChartRequest);

        vm = await vmRequest;
        reachChart = await reachChartRequest;
        streamChart = await streamChartRequest;

        vm.PodChartVM.ReachChart = reachChart;
        vm.PodChartVM.StreamChart = streamChart;

        // Week choices 1 to 52, with years from 2016 to the current year; the supplier and network
        // pages build the same lists.
        for (var i = 1; i <= 52; i++)
        {
            vm.Weeks.Add(i);
        }

        for (var i = 2016; i <= DateTime.Now.Year; i++)
        {
            vm.Years.Add(i);
        }

        return vm;
    }

    /// <summary>
    /// Loads one news article by id together with a three-item news list for the same page.
    /// </summary>
    public async Task<PodNewsSingleVM> GetPodNewsSingleVM(Guid id)
    {
        var bogus = false;

        var bogusNews = new Faker<PodNewsModel>()
            .RuleFor(x => x.Id, x => Guid.NewGuid())
            .RuleFor(x => x.Title, x => x.Hacker.Phrase())
            .RuleFor(x => x.Summary, x => x.Random.Words(50))
            .RuleFor(x => x.HtmlText,
                x => new StringBuilder("<p>").Append(x.Lorem.Paragraphs(10, "\n\n")).Append("</p>").ToString()
                    .Replace("\n\n", "</p><p>"))
            .RuleFor(x => x.Author, x => x.Person.FullName)
            .RuleFor(x => x.PublishedOn, x => x.Date.Past(1));

        var bogusPaged = new PagedResult<PodNewsModel>()
        {
            Items = bogusNews.Generate(3).ToArray()
        };

        if (bogus)
        {
            await Task.Delay(250);
        }

        var url = $"podcast/v1/news/{id}";

        var paramsQuery = new StringBuilder("podcast/v1/news").Append(new PodNewsFilterQuery
        {
            Size = "3"
        }.ToApiModel().ObjectAsQueryString().ToString()).ToString();
        
        // Both requests are started before either is awaited, so they run at the same time.
        var newsModelRequest =
            api.GetDataIf<PodNewsModel>(!bogus, url, true);
        
        var listRequest =
            api.GetDataIf<PagedResult<PodNewsModel>>(!bogus, paramsQuery, true);
        
        var newsModel = !bogus ? await newsModelRequest : bogusNews.Generate();
        var pagedNews = !bogus ? await listRequest : bogusPaged;

        return new PodNewsSingleVM()
        {
            PodNewsModel = newsModel,
            PodNewsPaged = pagedNews
        };
    }

    /// <summary>
    /// Builds the news list page from the query's paging and filter values, plus the same five
    /// fixed-network reach chart cards as the search page, under different titles.
    /// </summary>
    public async Task<PodNewsVM> GetPodNewsVM(PodNewsFilterQuery query)
    {
        var bogus = false;

        var bogusNews = new PagedResult<PodNewsModel>
        {
            Items = new Faker<PodNewsModel>()
                .RuleFor(x => x.Id, x => Guid.NewGuid())
                .RuleFor(x => x.Title, x => x.Hacker.Phrase())
                .RuleFor(x => x.Summary, x => x.Random.Words(50))
                .RuleFor(x => x.HtmlText,
                    x => new StringBuilder("<p>").Append(x.Lorem.Paragraphs(2, "\n\n")).Append("</p>").ToString()
                        .Replace("\n\n", "</p><p>"))
                .RuleFor(x => x.Author, x => x.Person.FullName)
                .RuleFor(x => x.PublishedOn, x => x.Date.Past(1))
                .Generate(10).ToArray()
        };

        var model = new PodNewsVM();

        var pagedNews = new PagedResult<PodNewsModel>();

        var apiModel = query.ToApiModel();
        var paramsQuery = apiModel.ObjectAsQueryString();
        var queryParams = new StringBuilder("podcast/v1/news").Append(paramsQuery).ToString();
        // The news request and the five chart requests run concurrently and are joined at the
        // WhenAll below.
        var newsRequest =
            api.GetDataIf<PagedResult<PodNewsModel>>(!bogus, queryParams, true);

        var networkId1 = new Guid("0d60154d-4998-47b5-d8eb-08da752edf7e");
        var networkId2 = new Guid("4547b65d-ccf7-469c-d8ec-08da752edf7e");
        var networkId3 = new Guid("b3222a28-d195-433c-d8f1-08da752edf7e");
        var networkId4 = new Guid("ceea7ef7-5fb7-4b75-8718-85c7d09cf071");
        var networkId5 = new Guid("c26a4374-210b-4338-d8ed-08da752edf7e");

        var networkReachChartRequest1 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId1 });
        var networkReachChartRequest2 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId2 });
        var networkReachChartRequest3 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId3 });
        var networkReachChartRequest4 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId4 });
        var networkReachChartRequest5 =
            chart.GetSupplierReachLineChart(new FilterRadio { Id = networkId5 });

        await Task.WhenAll(newsRequest, networkReachChartRequest1, networkReachChartRequest2, networkReachChartRequest3,
            networkReachChartRequest4, networkReachChartRequest5);

        pagedNews = !bogus ? await newsRequest : bogusNews;

        var networkReachChart1 = await networkReachChartRequest1;
        var networkReachChart2 = await networkReachChartRequest2;
        var networkReachChart3 = await networkReachChartRequest3;
        var networkReachChart4 = await networkReachChartRequest4;
        var networkReachChart5 = await networkReachChartRequest5;

        return new PodNewsVM()
        {
            PodNewsPaged = pagedNews,
            ReachChartCards = new List<ReachChartCard>()
            {
                new ReachChartCard
                {
                    Title = "Sveriges Radio total räckvidd", ReachChart = networkReachChart1
                },
                new ReachChartCard
                {
                    Title = "Acast total räckvidd", ReachChart = networkReachChart2
                },
                new ReachChartCard
                {
                    Title = "Podspace total räckvidd", ReachChart = networkReachChart3
                },
                new ReachChartCard
                {
                    Title = "Nordic Entertainment Group total räckvidd", ReachChart = networkReachChart4
                },
                new ReachChartCard
                {
                    Title = "Podplay total räckvidd", ReachChart = networkReachChart5
                }
            }
        };
    }

    /// <summary>
    /// Same flow as GetPodVM, but it uses the supplier detail model and the supplier reach and
    /// stream charts.
    /// </summary>
    public async Task<PodSupplierVM> GetPodSupplierVM(FilterRadio filter)
    {
        var vm = new PodSupplierVM();
        var reachChart = new LineChartData<long>(false);
        var streamChart = new LineChartData<long>(false);

        var vmRequest = GetPodSupplierModel(filter);

        var reachChartRequest = chart.GetSupplierReachLineChart(filter);
        var streamChartRequest = chart.GetSupplierStreamLineChart(filter);

        await Task.WhenAll(vmRequest, reachChartRequest, streamChartRequest);

        vm = await vmRequest;
        reachChart = await reachChartRequest;
        streamChart = await streamChartRequest;

        vm.PodChartVM.ReachChart = reachChart;
        vm.PodChartVM.StreamChart = streamChart;

        for (var i = 1; i <= 52; i++)
        {
            vm.Weeks.Add(i);
        }

        for (var i = 2016; i <= DateTime.Now.Year; i++)
        {
            vm.Years.Add(i);
        }

        return vm;
    }

    /// <summary>
    /// Builds the network page from a request that is already in API form. The same request drives
    /// the row table, while a FilterRadio copy of its id and week and year range drives the charts.
    /// </summary>
    public async Task<PodNetworkVM> GetPodNetworkVM(SearchPodRequest query)
    {
        var vm = new PodNetworkVM();
        var rows = new PagedResult<PodTargetRow>();
        var streamChart = new LineChartData<long>(false);

        var filter = new FilterRadio()
        {
            FromWeek = query.FromWeek,
            FromYear = query.FromYear,
            Id = (Guid)query.NetworkId,
            ToWeek = query.ToWeek,
            ToYear = query.ToYear
        };

        // The whole request, including paging and range, becomes the query string for the podcast
        // rows of this network.
        var paramsQuery = query.ObjectAsQueryString();
        var queryParams = new StringBuilder("podcast/v1/podcasts/rows").Append(paramsQuery).ToString();

        var vmRequest = GetPodNetworkModel(query.NetworkId.ToString());
        var rowRequest = api.GetData<PagedResult<PodTargetRow>>(queryParams, true);
        var reachChartRequest = chart.GetNetworkReachLineChart(filter);
        var streamChartRequest = chart.GetNetworkStreamLineChart(filter);

        // Details, rows and both charts load concurrently. The reach chart result is read straight
        // into the model after the join.
        await Task.WhenAll(vmRequest, rowRequest, reachChartRequest, streamChartRequest);

        vm = await vmRequest;
        rows = await rowRequest;
        streamChart = await streamChartRequest;

        vm.PagedTargetRows = rows;
        vm.PodChartVM.ReachChart = await reachChartRequest;
        vm.PodChartVM.StreamChart = streamChart;

        // As on the search page, each row is linked to its podcast page by PodcastId.
        if (vm.PagedTargetRows?.Items?.Any() ?? false)
        {
            vm.PagedTargetRows.Items.ToList().ForEach(x => x.PodcastHref = CreateHref($"poddindex/podcast/{x.PodcastId}"));
        }

        for (var i = 1; i <= 52; i++)
        {
            vm.Weeks.Add(i);
        }

        for (var i = 2016; i <= DateTime.Now.Year; i++)
        {
            vm.Years.Add(i);
        }

        return vm;
    }

    /// <summary>
    /// Loads podcast details by the filter's query string. A null response falls back to an empty
    /// result, so the name and id fields can be empty but the model is never null.
    /// </summary>
    private async Task<PodVM> GetPodModel(FilterRadio filter)
    {
        var podResult = new PodResult();
        var vm = new PodVM();

        // A null filter gives a null string here, and appending null leaves the bare path.
        var paramsQuery = filter?.ObjectAsQueryString();
        var queryParams = new StringBuilder("podcast/v1/podcasts/details").Append(paramsQuery).ToString();

        podResult = await api.GetData<PodResult>(queryParams, true) ?? new PodResult();

        vm = new PodVM
        {
            PodcastName = podResult.PodcastName,
            SupplierId = podResult.SupplierId,
            NetworkId = podResult.NetworkId,
            SupplierName = podResult.SupplierName,
            NetworkName = podResult.NetworkName,
            Genre = podResult.Genre
        };

        // Feed data is read only when the details include RSS XML. Otherwise description, cover,
        // dates and episodes keep their defaults.
        if (!string.IsNullOrEmpty(podResult?.RssFeedXml))
        {
            // The stored XML is URL-decoded before parsing, so the reader sees the original feed
            // markup.
            using var reader = XmlReader.Create(new StringReader(HttpUtility.UrlDecode(podResult.RssFeedXml)));
            var feed = SyndicationFeed.Load(reader);

            if (feed is not null)
            {
                // Only items with a publish date count. For a feed listed newest first, the last
                // dated item is the oldest episode, which gives the start date, and the first
                // dated item gives the latest update.
                var latestUpdated = feed.Items?.LastOrDefault(x => x.PublishDate != default);
                var firstUpdated = feed.Items?.FirstOrDefault(x => x.PublishDate != default);

                vm.Description = feed.Description?.Text.Trim();
                vm.CoverSrc = feed.ImageUrl?.ToString();
                // The website is the last link on the channel, not the first.
                vm.Website = feed.Links.LastOrDefault()?.Uri?.ToString();
                vm.StartYear = latestUpdated?.PublishDate.LocalDateTime.Year ?? 0;
                // Week numbers use weeks that start on Monday, where week 1 is the first week with
                // at least four days in the new year. For example, Wednesday 3 January 2024 is in
                // week 1. With no dated item, the week and year are 0.
                vm.StartWeek = latestUpdated is not null
                    ? CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(latestUpdated.PublishDate.LocalDateTime,
                        CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)
                    : 0;
                vm.UpdateYear = firstUpdated?.PublishDate.LocalDateTime.Year ?? 0;
                vm.UpdateWeek = firstUpdated is not null
                    ? CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstUpdated.PublishDate.LocalDateTime,
                        CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)
                    : 0;

                // Only the first five items in feed order become table rows. Length comes from the
                // itunes duration element, and the thumbnail is the itunes image href, falling
                // back to the channel image.
                vm.EpisodeTableRows = feed.Items.Take(5).Select(x => new EpisodeTableRow
                {
                    Length = ReadElement(x, "duration", "http://www.itunes.com/dtds/podcast-1.0.dtd")?.Value,
                    Title = x.Title.Text,
                    Date = x.PublishDate.LocalDateTime.ToShortDateString(),
                    ThumbnailSrc =
                        ReadAttribute(x, "image", "http://www.itunes.com/dtds/podcast-1.0.dtd", "href")?.Value ??
                        feed.ImageUrl?.ToString()
                }).ToList();
            }
        }

        return vm;
    }

    /// <summary>
    /// The caller passes the element's local name first and its namespace second, the order
    /// ReadElementExtensions takes. The result is the first match, or null when the item has no
    /// such element.
    /// </summary>
    private XElement ReadElement(SyndicationItem feed, string extspace, string extname)
    {
        var ext = feed.ElementExtensions.ReadElementExtensions<XElement>(extspace, extname);

        if (ext is null)
        {
            return null;
        }

        return ext.FirstOrDefault();
    }

    /// <summary>
    /// Returns the named attribute of the first matching extension element, or null when either the
    /// element or the attribute is absent.
    /// </summary>
    private XAttribute ReadAttribute(SyndicationItem feed, string extspace, string extname, string attname)
    {
        var e = ReadElement(feed, extspace, extname);

        return e?.Attribute(attname);
    }

    /// <summary>
    /// Supplier details are fetched by the filter's query string. A null response becomes an empty
    /// result, which ToChild maps into the page model.
    /// </summary>
    private async Task<PodSupplierVM> GetPodSupplierModel(FilterRadio filter)
    {
        var supplier = new PodSupplierResult();
        var vm = new PodSupplierVM();

        var paramsQuery = filter?.ObjectAsQueryString();
        var queryParams = new StringBuilder("podcast/v1/suppliers/details").Append(paramsQuery).ToString();

        supplier = await api.GetData<PodSupplierResult>(queryParams, true) ?? new PodSupplierResult();

        vm = supplier.ToChild<PodSupplierVM>();

        return vm;
    }

    /// <summary>
    /// The network id is placed in the URL path, not in a query string. A null response becomes an
    /// empty result before it is mapped with ToChild.
    /// </summary>
    private async Task<PodNetworkVM> GetPodNetworkModel(string networkId)
    {
        var network = new PodNetworkResult();
        var vm = new PodNetworkVM();

        var queryParams = new StringBuilder("podcast/v1/networks").Append($"/{networkId}").ToString();

        network = await api.GetData<PodNetworkResult>(queryParams, true) ?? new PodNetworkResult();

        vm = network.ToChild<PodNetworkVM>();

        return vm;
    }
}
