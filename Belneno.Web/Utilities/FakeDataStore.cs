/*
 * Builds random placeholder results for the web layer's charts, basics page, home lists and search
 * page with the Bogus library; no request data or outside source is read. Each method creates its
 * own Faker instances, so calls share no state except Bogus's process-wide UniqueIndex counter,
 * which supplies media ids. Every method returns an already-completed task, except
 * GetSearchResult, which first awaits a short delay. Several rules index fixed label arrays by
 * IndexFaker, so those Generate counts must stay equal to the array lengths.
 */
using Bogus;
using Belneno.Shared.Enums;
using Belneno.Shared.LegacyModels.Models.Basics;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Belneno.Web.Utilities
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls.
    /// </summary>
    public class FakeDataStore
    {
        /// <summary>
        /// Builds a two-bar chart with one datapoint each for the previous year and the current
        /// year.
        /// </summary>
        public async Task<StackedBarChartData<long>> GetTsBarChart(OverviewBodyRequest request)
        {
            var faker = new Faker("en");
            // The name is drawn once, outside the per-year faker, so both datapoints carry the
            // same media name.
            var name = faker.Company.CompanyName();
            var stackedBarChart = new StackedBarChartData<long>(0.5f);


            // Each year yields a fresh Faker that generates exactly one datapoint, so the list
            // always has two entries, previous year first, each with a Value from 0 to 10
            // inclusive.
            var bCDatapoints = new[] { DateTime.Now.AddYears(-1).Year, DateTime.Now.Year }.SelectMany((year) => {
                return new Bogus.Faker<CirculationBarChartDatapoint>()
                .RuleFor(x => x.MediaName, _ => name)
                .RuleFor(x => x.Type, _ => "-")
                .RuleFor(x => x.Year, _ => year)
                .RuleFor(x => x.Value, _ => _.Random.Int(0, 10))
                .Generate(1);
            }).ToList();

            stackedBarChart.Datapoints = bCDatapoints;
            // Distinct keeps first-seen order, so the labels are the previous year's number and
            // then the current year's, as strings.
            stackedBarChart.Labels = bCDatapoints == null ? null : bCDatapoints.Select(x => x.Year.ToString()).Distinct().ToArray();

            // Task.FromResult wraps a finished value, so the await completes at once without
            // yielding.
            return await Task.FromResult(stackedBarChart);
        }

        public async Task<PieChartData<long>> GetSubscriptionPieChart(OverviewBodyRequest request)
        {
            var faker = new Faker("en");
            var name = faker.Company.CompanyName();
            // Each datapoint's Type is picked from these five slugs.
            var types = new[] { "abonnemang-fullt-betalda", "abonnemang-over-25-hogst-50-rabatt", "rabatt", "friexemplar", "losnummer" };

            // Type is picked independently for each year, so both datapoints may get the same
            // slug.
            var datapoints = new[] { DateTime.Now.AddYears(-1).Year, DateTime.Now.Year }.SelectMany(year => {
                return new Bogus.Faker<CirculationPieChartDatapoint>()
                .RuleFor(x => x.MediaName, _ => name)
                .RuleFor(x => x.Type, _ => _.PickRandom(types))
                .RuleFor(x => x.Year, _ => year)
                .RuleFor(x => x.Value, _ => _.Random.Long(0, 10))
                .Generate(1);

            }).ToList();

            var pieChart = new PieChartData<long>();
            pieChart.Datapoints = datapoints;
            // As with the bar chart, the labels are the two distinct year strings in generation
            // order.
            pieChart.Labels = datapoints == null ? null : datapoints.Select(x => x.Year.ToString()).Distinct().ToArray();

            return await Task.FromResult(pieChart);
        }

        public async Task<BaseBasicsResult> GetBaseBasicsResult(string filteredUrl)
        {
            // Produces a single contact; the postal and visiting addresses come from separate
            // draws, so they usually differ.
            var contacts = new Bogus.Faker<BaseContact>()
                .RuleFor(x => x.Address, _ => _.Address.StreetAddress())
                .RuleFor(x => x.City, _ => _.Address.City())
                .RuleFor(x => x.VisitingAddress, _ => _.Address.StreetAddress())
                .RuleFor(x => x.VisitingCity, _ => _.Address.City())
                .RuleFor(x => x.PostalCode, _ => _.Address.ZipCode())
                .RuleFor(x => x.Phone, _ => _.Phone.PhoneNumber())
                .RuleFor(x => x.Email, _ => _.Internet.Email())
                .Generate(1).ToArray();

            // UniqueIndex increases on every read, so this KPI's MediaId differs from the ids
            // handed out by any other rule or call.
            var kpis = new Bogus.Faker<KPI>()
                .RuleFor(x => x.MediaId, _ => _.UniqueIndex)
                .RuleFor(x => x.Label, _ => "Räckvidd (desktop+mobil)")
                .RuleFor(x => x.Source, _ => "ORVESTO Internet 2022:2 - Per dag")
                .RuleFor(x => x.Value, _ => 87200m)
                .Generate(1).ToArray();

            // Three fixed messages in display order; only the first two have a ClickUrl, and the
            // first picks its path at random from two relative paths.
            var messages = new Message[]{
                new Message
                {
                    Header = "ägs av",
                    Text = new Faker("en").Company.CompanyName(),
                    ClickUrl = new Faker("en").PickRandom(new[] { "owner/bonnier-ab/owner/bonnier-ab/basics", "Basics/10357" })
                },
                new Message
                {
                    Header = "är en del av",
                    Text = new Faker("en").Company.CompanyName(),
                    ClickUrl = "media-house/bonnier-news/media-house/bonnier-news/basics"
                },
                new Message
                {
                    Header = "hemsida",
                    Text = new Faker("en").Internet.Url()
                }
            };

            // Builds one table with two columns and two rows of two cells each, so the row width
            // matches the column count.
            var auditTable = new Bogus.Faker<AuditTable>()
                .RuleFor(x => x.Type, _ => "Varumärken och paket/nätverk")
                .RuleFor(x => x.AuditColumns, _ => new Bogus.Faker<AuditColumn>()
                    .RuleFor(x => x.Group, _ => _.IndexFaker == 0 ? "Orvesto" : "Media Audit")
                    .RuleFor(x => x.Label, _ => _.IndexFaker == 0 ? "Totalräckvidd" : "Sidvisningar")
                    .RuleFor(x => x.Source, _ => _.IndexFaker == 0 ? "ORVESTO Konsument 2022:1" : "KIA 2022 vecka 43")
                    .Generate(2)
                )
                .RuleFor(x => x.AuditRows, _ => new Bogus.Faker<AuditRow>()
                    .RuleFor(x => x.MediaId, _ => _.UniqueIndex)
                    .RuleFor(x => x.MediaName, _ => _.Commerce.ProductName() + " / PAKET")
                    .RuleFor(x => x.AuditCells, _ => new Bogus.Faker<AuditCell>()
                        .RuleFor(x => x.Text, _ => _.PickRandom(new[] { "3 030 000", "2 210 000" }))
                        .Generate(2)
                    )
                    .Generate(2))
            .Generate();


            // The rules for Contacts, KPIs, Messages and AuditTable return objects built above, so
            // the result holds those instances directly rather than new ones.
            return await Task.FromResult(new Bogus.Faker<BaseBasicsResult>()
                .RuleFor(x => x.MediaId, _ => _.UniqueIndex)
                .RuleFor(x => x.MediaName, _ => _.Commerce.ProductName())
                .RuleFor(x => x.Description, _ => _.Company.Bs())
                .RuleFor(x => x.Contacts, _ => contacts)
                .RuleFor(x => x.KPIs, _ => kpis)
                .RuleFor(x => x.Messages, _ => messages)
                .RuleFor(x => x.AuditTable, _ => auditTable)
                .RuleFor(x => x.SesameInterestsSource, _ => _.Company.CompanyName())
                .RuleFor(x => x.SesameSpendingSource, _ => _.Company.CompanyName())
                .Generate());
        }


        public async Task<DoughnutChartResult> GetGenderDoughnutChartResult()
        {
            var faker = new Faker("en");
            var name = faker.Company.CompanyName();
            var survey = faker.Company.CompanyName();
            var result = new DoughnutChartResult();
            // Two datapoints: IndexFaker 0 yields "Män" first, then index 1 yields "Kvinnor". Each
            // Reach is drawn separately from 0 to 100, so the two need not add up to the
            // TotalReach of 100.
            result.DataPoints = new Bogus.Faker<DoughnutChartResultDatapoint>()
                .RuleFor(x => x.MediaName, _ => name)
                .RuleFor(x => x.SurveyName, _ => survey)
                .RuleFor(x => x.QuestionName, _ => "Kön")
                .RuleFor(x => x.OptionName, _ => _.IndexFaker == 1 ? "Kvinnor" : "Män")
                .RuleFor(x => x.Reach, _ => _.Random.Int(0, 100))
                .RuleFor(x => x.TotalReach, _ => 100)
                .Generate(2).ToArray();

            return await Task.FromResult(result);
        }

        public async Task<DoughnutChartResult> GetAgeDoughnutChartResult()
        {
            var faker = new Faker("en");
            var name = faker.Company.CompanyName();
            var survey = faker.Company.CompanyName();
            var result = new DoughnutChartResult();
            // Same shape as the gender chart: the first datapoint is labelled "25-34" and the
            // second "16-24", each with its own random Reach.
            result.DataPoints = new Bogus.Faker<DoughnutChartResultDatapoint>()
                .RuleFor(x => x.MediaName, _ => name)
                .RuleFor(x => x.SurveyName, _ => survey)
                .RuleFor(x => x.QuestionName, _ => "Ålder")
                .RuleFor(x => x.OptionName, _ => _.IndexFaker == 1 ? "16-24" : "25-34")
                .RuleFor(x => x.Reach, _ => _.Random.Int(0, 100))
                .RuleFor(x => x.TotalReach, _ => 100)
                .Generate(2).ToArray();

            return await Task.FromResult(result);
        }

        public async Task<HomeTopResult> GetHomeTopResult()
        {
            // One result holding four top lists, each with four items.
            return await Task.FromResult(new Bogus.Faker<HomeTopResult>()
            .RuleFor(x => x.Source, _ => "ORVESTO Konsument Bla bla bla")
            .RuleFor(x => x.TopLists, _ => new Bogus.Faker<TopListResult>()
                .RuleFor(x => x.PlatformCode, _ => new[] { "p02", "p06", "p07", "p08" }[_.IndexFaker])
                .RuleFor(x => x.Title, _ => new[] { "Totaldigital", "Dagspress", "Tidskrifter", "Paket" }[_.IndexFaker])
                .RuleFor(x => x.Items, _ => new Bogus.Faker<TopListItem>()
                    .RuleFor(x => x.Title, _ => _.Commerce.ProductName())
                    .RuleFor(x => x.MediaUrl, _ => "brand/aftonbladet-(varumärke)")
                    .RuleFor(x => x.Reach, _ => _.Random.Int(1000, 1000000))
                .Generate(4).ToArray())
            .Generate(4).ToArray())
            .Generate());
        }

        public async Task<HomeBrandResult> GetHomeBrandResult()
        {
            return await Task.FromResult(new Bogus.Faker<HomeBrandResult>()
            .RuleFor(x => x.Source, _ => "ORVESTO Konsument Bla bla bla")
            .RuleFor(x => x.Items, _ => new Bogus.Faker<HomeBrandItemResult>()
                .RuleFor(x => x.Name, _ => _.Commerce.ProductName())
                .RuleFor(x => x.Id, _ => _.IndexFaker)
                .RuleFor(x => x.Ranking, _ => _.IndexFaker + 1)
                .RuleFor(x => x.MediaUrl, _ => "brand/aftonbladet-(varumärke)")
                .RuleFor(x => x.ImageAlt, _ => "aalt")
                .RuleFor(x => x.ImageSrc, _ => _.Image.PicsumUrl(160, 24))
                .RuleFor(x => x.DayReach, _ => _.Random.Int(1000, 10000))
                .RuleFor(x => x.WeekReach, _ => _.Random.Int(10000, 1000000))
                .RuleFor(x => x.Platforms, _ => new Bogus.Faker<HomeBrandResultPlatform>()
                    .RuleFor(x => x.Name, _ => new[] { "Dagspress", "Tidskrifter", "Totaldigital" }[_.IndexFaker])
                    .RuleFor(x => x.DayReach, _ => _.Random.Int(1000, 10000))
                    .RuleFor(x => x.WeekReach, _ => _.Random.Int(10000, 1000000))
                    .Generate(3).ToArray())
            .Generate(30).ToArray())
            .Generate());
        }


        public async Task<SearchResult> GetSearchResult()
        {
            // The delay makes this method actually yield before it builds the result.
            await Task.Delay(10);

            // This shared faker draws the collection sizes and the top-level fields, separate from
            // the per-item fakers below.
            var faker = new Faker("en");

            // Between one and four entries; GenderType may be any enum value except Undefined.
            var genderAgePopulations = new Bogus.Faker<GenderAgePopulationResult>()
                .RuleFor(x => x.Age, _ => _.Random.Int(18, 99).ToString())
                .RuleFor(x => x.GenderType, _ => _.PickRandomWithout(GenderTypes.Undefined))
                .RuleFor(x => x.Population, _ => _.Random.Int(55, 550000))
                .Generate(faker.Random.Int(1, 4));

            var demographicTableRows = new Bogus.Faker<DemographicTableRowResult>()
                .RuleFor(x => x.Region, _ => _.Address.State())
                .RuleFor(x => x.Population, _ => _.Random.Int(55, 550000))
                .RuleFor(x => x.Population1680, _ => _.Random.Int(55, 550000))
                .RuleFor(x => x.Households, _ => _.Random.Int(55, 550000))
                .RuleFor(x => x.AverageIncome, _ => _.Random.Int(55, 550000))
                .Generate(faker.Random.Int(1, 5));

            // Only a builder here; rows are generated inside the table rule below. Because every
            // table reuses this one instance, IndexFaker keeps counting across tables, so Index
            // goes on from the previous table's last row.
            var targetRowResult = new Bogus.Faker<TargetRowResult>()
                .RuleFor(x => x.MediaId, _ => _.Random.Int(55, 550000))
                .RuleFor(x => x.Index, _ => _.IndexFaker + 1)
                .RuleFor(x => x.IsGoldStandard, _ => _.Random.Bool(0.1f))
                .RuleFor(x => x.MediaName, _ => _.Random.Word())
                .RuleFor(x => x.MediaUrl, _ => "daily/aftonbladet")
                .RuleFor(x => x.PlatformType, _ => _.PickRandom<PlatformTypes>())
                .RuleFor(x => x.Time, _ => "utg-dag/vecka")
                .RuleFor(x => x.ColumnValues, _ => new[] { $"{faker.Random.Int(1, 10)} {faker.Random.Int(100, 999)} {faker.Random.Int(100, 999)}" }); 


            // Between one and three tables, each with a city-based title and 1 to 10 rows.
            var targetTables = new Bogus.Faker<TargetTableResult>()
                .RuleFor(x => x.Title, _ => $"{_.Address.City()} ({_.Random.Number(30)}), gender, platform etc")
                .RuleFor(x => x.Ip, _ => _.Random.Int(1, 5000))
                .RuleFor(x => x.Population, _ => _.Random.Int(100, 5000))
                .RuleFor(x => x.TargetRows, _ => targetRowResult.Generate(faker.Random.Int(1, 10)))
                .Generate(faker.Random.Int(1, 3));

            // Built by hand; its counts and sums are drawn on their own and are not derived from
            // the generated rows.
            var searchResult = new SearchResult
            {
                TargetReachHeaders = new[] {
                    new TargetReachHeader { Title = "Räckvidd", Tooltip = "Some tooltip" }
                },
                TargetSourceWeek = faker.Random.Int(1, 52).ToString(),
                TargetSourceYear = faker.Random.Int(2019, 2022).ToString(),
                TargetSources = new[] { "ORVESTO Internet November 2020 genomsnittlig vecka", "ORVESTO Internet November 2020 genomsnittlig vecka2" },
                DemographicPopulationSum = faker.Random.Int(2019, 20220),
                DemographicPopulationSource = faker.Random.Word(),
                WomenSum = faker.Random.Int(2019, 20220),
                MenSum = faker.Random.Int(2019, 20220),
                GenderAgePopulations = genderAgePopulations,
                DemographicTable = new DemographicTableResult
                {
                    PopulationSource = faker.Random.Word(),
                    Population1680Source = faker.Random.Word(),
                    HouseholdSource = faker.Random.Word(),
                    AverageIncomeSource = faker.Random.Word(),
                    DemographicTableRows = demographicTableRows
                },
                TargetTables = targetTables
            };

            return await Task.FromResult(searchResult);
        }
    }
}
