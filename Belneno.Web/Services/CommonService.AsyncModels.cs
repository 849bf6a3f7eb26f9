using Belneno.Shared.Extensions;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using System.ServiceModel.Syndication;

namespace Belneno.Web.Services;

public partial class CommonService : ServiceBase, ICommonService
{
    /// <summary>
    /// Fetches circulation data for the media named in the request and maps every result list into
    /// table rows for the view model; it returns null instead of throwing when the request can't be
    /// resolved into a path or the API returns nothing, so callers must handle a null model.
    /// </summary>
    public async Task<TViewModel?> GetCirculationModelAsync<TViewModel>(OverviewBodyRequest request)
        where TViewModel : CirculationVM, new()
    {
        // TryGetRequest turns the "circulation" key and the request into the API path to call;
        // when it fails there is nothing to fetch, so the method stops with null.
        if (!request.TryGetRequest("circulation", out var pathRequest, out int mediaid))
        {
            return null;
        }

        var result = await api.GetData<CirculationResult>(pathRequest, true);
        // A null result ends the method here, before the row mapping below reads any of its lists.
        if (result == null)
        {
            return null;
        }

        // The row sequences are passed by position to the results constructor, so their order
        // decides which table each list fills, and swapping two would put rows under the wrong
        // headings. The Select calls are lazy, so the rows are built when the view enumerates
        // them. Only RightSizedDailies and RegionalSimplifiedDailies are re-sorted: newest Year
        // first, then ascending Day within a year, so rows (Y1, d2), (Y2, d1), (Y2, d2) with Y2
        // later come out as (Y2, d1), (Y2, d2), (Y1, d2). The others keep API order. FreePapers
        // reads Region with ?. so a missing region yields a null RegionName.
        return new TViewModel
        {
            Basics = await FillBasicsVM(request, true),
            Results = new(
                result.SimplifiedDailies.Select(x => new DailiesTableRow
                {
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount = x.Discount,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    FreeCopies = x.FreeCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                }),
                result.RightSizedDailies.Select(x => new DailiesTableRow
                {
                    Block = x.Block,
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount1To25 = x.Discount1To25,
                    Discount25To50 = x.Discount25To50,
                    Discount50To99 = x.Discount50To99,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    SingleCopies1To50 = x.SingleCopies1To50,
                    SingleCopies50To99 = x.SingleCopies50To99,
                    FreeCopies = x.FreeCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                }).OrderByDescending(x => x.Year).ThenBy(x => x.Day),
                result.RegionalSimplifiedDailies.Select(x => new DailiesTableRow
                {
                    Block = x.Block,
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount1To25 = x.Discount1To25,
                    Discount25To50 = x.Discount25To50,
                    FreeCopiesDocumented = x.FreeCopiesDocumented,
                    FreeCopiesOther = x.FreeCopiesOther,
                    FreeCopiesTemporary = x.FreeCopiesTemporary,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                }).OrderByDescending(x => x.Year).ThenBy(x => x.Day),
                result.PaidSimplifiedPapers.Select(x => new SimplifiedPaperTableRow
                {
                    DegreeOfPayment = x.DegreeOfPayment,
                    Day = x.Day,
                    Issues = x.Issues,
                    Note = x.Note,
                    PeriodName = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    PostalCopies = x.PostalCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                    MediaId = x.MediaId,
                    Circulation = x.Circulation,
                    PreviousCirculation = x.PreviousCirculation,
                    RegionName = x.Region.Name,
                    Serial = x.Serial,
                }),
                result.PeriodicalsSimplified.Select(x => new DailiesTableRow
                {
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount = x.Discount,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    FreeCopies = x.FreeCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                    MemberCopies = x.MemberCopies,
                }),
                result.DetailedPeriodicals.Select(x => new DailiesTableRow
                {
                    Block = x.Block,
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount1To25 = x.Discount1To25,
                    Discount25To50 = x.Discount25To50,
                    Discount50To99 = x.Discount50To99,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    FreeCopies = x.FreeCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                    MemberCopies = x.MemberCopies,
                }),
                result.AllPeriodicals.Select(x => new DailiesTableRow
                {
                    Block = x.Block,
                    DegreeOfPayment = x.DegreeOfPayment,
                    Circulation = x.Circulation,
                    Day = x.Day,
                    Discount1To25 = x.Discount1To25,
                    Discount25To50 = x.Discount25To50,
                    FreeCopiesDocumented = x.FreeCopiesDocumented,
                    FreeCopiesOther = x.FreeCopiesOther,
                    FreeCopiesTemporary = x.FreeCopiesTemporary,
                    FullyPaid = x.FullyPaid,
                    Issues = x.Issues,
                    Note = x.Note,
                    Period = x.PeriodName,
                    SingleCopies = x.SingleCopies,
                    Year = x.Year,
                    VariantName = x.VariantName,
                    MemberCopies = x.MemberCopies,
                }),
                result.FreePapers.Select(x => new FreePapersTableRow
                {
                    Year = x.Year,
                    Period = x.PeriodName,
                    Day = x.Day,
                    Issues = x.Issues,
                    Circulation = x.Circulation,
                    Note = x.Note,
                    AddressedCopies = x.AddressedCopies,
                    UnaddressedCopies = x.UnaddressedCopies,
                    BulkCopies = x.BulkCopies,
                    SingleCopies = x.SingleCopies,
                    OddPeriodNote = x.OddPeriodNote,
                    RegionName = x.Region?.Name,
                    VariantName = x.VariantName,
                })),
            Comments = result.Comments.Select(x => new InfoComment
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                ValidTo = x.ValidTo.ExtractTimestampToDate(),
            }),
        };
    }

    /// <summary>
    /// Fetches reach data for the media in the request and builds the source rows, a list of
    /// year-month labels counting back from the latest reach period, and the info comments; it
    /// returns null when the request can't be resolved or the API returns nothing.
    /// </summary>
    public async Task<TViewModel?> GetReachModelAsync<TViewModel>(OverviewBodyRequest request)
        where TViewModel : ReachVM, new()
    {
        // As in the circulation model, the "reach" key selects the API path; failure means no
        // model.
        if (!request.TryGetRequest("reach", out var pathRequest, out int mediaid))
        {
            return null;
        }

        var result = await api.GetData<ReachResult>(pathRequest, true);
        if (result == null)
        {
            // This escape prevents us from calling [result.CurrentPeriod] below.
            return null;
        }

        // Takes the first current-period entry whose Code is "REACH"; with none present this is
        // null and the parse below falls back.
        var latestReachPeriod = result.CurrentPeriod.Where(a => a.Code == "REACH").FirstOrDefault();
        // A missing or unparsable Key yields DateTime.UnixEpoch, so the month labels would then
        // count back from January 1970.
        DateTime currentPeriod = DateTime.TryParse(latestReachPeriod?.Key, out var parsed) ? parsed : DateTime.UnixEpoch;
        // The number of month labels to show comes from the result itself; zero gives an empty
        // Months array.
        var months = result.GetVisibleResultLatestPeriod();
        // Months steps back one month per index from currentPeriod and formats each as year, dash,
        // two-digit month; for a period in February with months = 3 that gives that February, that
        // January, and the previous year's December. Comment dates go through DateTime.TryParse
        // and ToShortDateString, so they follow the current culture, and any value that doesn't
        // parse becomes an empty string.
        return new TViewModel
        {
            Results = result.ReachItems.Select(x => x)
                .Select(x => new ReachTableRow
                {
                    Source = x.SurveyName,
                    Reach = x.Reach,
                    ReachPercentage = x.ReachPct,
                    PageViews = x.PageViews,
                }),
            Basics = await FillBasicsVM(request, true),
            Months = Enumerable.Range(0, months)
                .Select(a => currentPeriod.AddMonths(-a).Year.ToString() + "-" + currentPeriod.AddMonths(-a).Month.ToString().PadLeft(2, '0'))
                .ToArray(),
            Comments = result.Comments.Select(x => new InfoComment
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = DateTime.TryParse(x.ValidFrom, out var a) ? a.ToShortDateString() : "",
                ValidTo = DateTime.TryParse(x.ValidTo, out var b) ? b.ToShortDateString() : "",
            }),
        };
    }

    /// <summary>
    /// Loads the basics data for the media whose id ends the request path, fetches meta for each
    /// audited media to build links, and passes the assembled model to FillModelWithMeta together
    /// with the result's Meta.
    /// </summary>
    public async Task<TViewModel?> GetBaseBasicsModelAsync<TViewModel>(OverviewBodyRequest request)
        where TViewModel : BaseBasicsVM, new()
    {
        // The media id is taken from the last path segment, so "x/y/42" gives 42.
        var processed = request.PathRequest.Split('/');

        // A path ending in a slash or in a non-numeric segment fails this parse and returns null
        // without calling the API.
        if (!int.TryParse(processed[processed.Length - 1], out int mediaid))
        {
            return null;
        }

        // The basics endpoint is addressed by the basics code constant followed by the numeric id.
        var basicsPath = $"{MediaTypeConstants.BASICS_CODE}/{mediaid}";
        var result = await api.GetData<BaseBasicsResult>(basicsPath, true);
        if (result == null)
        {
            // Without basics data there is nothing to build, so the method stops with null.
            return null;
        }

        // All audit meta requests run at once and Task.WhenAll keeps the rows in the same order as
        // result.Audits. A null meta leaves Href null rather than failing the row, and a null
        // AuditCells list stays null.
        var auditRows = await Task.WhenAll(result.Audits.Select(async x =>
        {
            var meta = await api.GetData<MediaMetaResult>($"{"menus/meta"}/{x.MediaId}", true);
            return new AuditTableRow
            {
                MediaId = x.MediaId,
                MediaName = x.MediaName,
                Href = meta != null ? CreateHref(meta.FriendlyMediaType, meta.FriendlyMediaName, meta.FriendlyMediaType, meta.FriendlyMediaName, "basics") : null,
                AuditCells = x.AuditCells?.Select(x => new AuditTableCell { Text = x.Text })?.ToList()
            };
        }));

        // The first KPI named "TotalReach", or null if there is none; the two KPI filters below
        // drop it by reference comparison, so any other entry with that name is kept.
        var totalReach = result.KPIs.FirstOrDefault(x => x.Name == "TotalReach");

        // Nullable result fields are normalised here: a null TotalReach becomes 0, a null Misuse
        // becomes false, and a null Traffic list stays null. Each membership becomes one pair of
        // the audited media name and its user result values joined with ", ", for example "A, B".
        var model = await FillModelWithMeta(new TViewModel()
        {
            Basics = new()
            {
                CoverageArea = result.CoverageArea,
                CoveredAmount = result.CoveredAmount,
                KPIs = new List<Kpi>().AddKpis(result),
                Exemptions = result.Exemptions,
                OncePerMonth = result.OncePerMonth,
                Serious = result.Serious,
                TotalReach = result.TotalReach ?? 0,
                Traffic = result.Traffic?.Select(x => new VisitsByDate
                {
                    Date = x.Date,
                    Desktop = x.Desktop,
                    Mobile = x.Mobile,
                    Total = x.Total,
                })
                .ToList(),
                VariantName = result.ProviderInformation.VariantName,
            },
            KPIs = result.KPIs.Where(x => x != totalReach),
            KPIsWithoutTotalReach = result.KPIs.Where(x => x != totalReach),
            MembershipItems = result.Memberships.Select(x => new KeyValuePair<string, string>(x.AuditedMediaName, string.Join(", ", x.UserResults.Select(a => a.Value)))),
            Audits = auditRows,
            Misuse = result.Misuse is null ? false : result.Misuse.Value,
        }, result.Meta);

        // The model comes from FillModelWithMeta, which received the view model built above and
        // the result's Meta.
        return model;
    }
}
