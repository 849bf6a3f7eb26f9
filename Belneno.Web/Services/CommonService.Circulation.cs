/*
 * Fetches circulation figures for one media item from the API and turns each category of rows it
 * returns into the table-row lists of a view model type the caller picks. The request path is
 * built from the request's MediaFriendly and MediaPlatform values, one GetData call fetches the
 * data, and then each result collection is projected on its own into the matching view-model list.
 * Every read of the response goes through null-conditional access, so a null response or a missing
 * collection leaves the matching list null instead of throwing.
 */
using Belneno.Shared.Extensions;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Partials;
using Belneno.Web.Models.ViewModels;
using System.Text;
using Blazored.LocalStorage;
using System.Web;

namespace Belneno.Web.Services;

public partial class CommonService : ServiceBase, ICommonService
{
    /// <summary>
    /// The new() constraint lets one method fill any CirculationVM-derived type, which comes back
    /// with IsHiddenByDefault set to false.
    /// </summary>
    public async Task<TViewModel> GetCirculationModel<TViewModel>(OverviewBodyRequest request) where TViewModel : CirculationVM, new()
    {
        // This empty instance is overwritten by the API result below, so a null response still
        // reaches the null-conditional reads that follow.
        var media = new CirculationResult();
        var viewModel = new TViewModel();

        GetBodyRequestAsUrlAppend(request);

        // For example, MediaFriendly "abc" and MediaPlatform "print" produce the relative path
        // "circulations/abc/print".
        var url = new StringBuilder()
            .Append($"circulations")
            .Append($"/{request.MediaFriendly}")
            .Append($"/{request.MediaPlatform}")
            .ToString();

        media = await api.GetData<CirculationResult>(url, false);

        viewModel.AuditTypeCode = media?.AuditTypeCode;
        // The simplified dailies rows carry a single Discount and FreeCopies value and no Block.
        // They keep the order the API returned them in.
        viewModel.DailiesSimplifiedTableRows = media?.DailiesSimplified?.Select(x => new DailiesTableRow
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
        }).ToList();
        // Regulation 2013 rows carry three discount bands and two single-copy bands. They are
        // sorted newest year first and, within a year, by the highest Day first. If the collection
        // is null, the ?. short-circuits the rest of the chain, so the sort and ToList are skipped
        // and the list stays null.
        viewModel.DailiesRegulation2013TableRows = media?.DailiesRegulation2013?.Select(x => new DailiesTableRow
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
        })
            .OrderByDescending(x => x.Year)
            .ThenByDescending(x => x.Day)
            .ToList();
        // The full dailies variant replaces Discount50To99 with the documented, other and
        // temporary free-copy breakdown, and uses the same year-then-day descending sort.
        viewModel.DailiesTableRows = media?.Dailies?.Select(x => new DailiesTableRow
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
        })
            .OrderByDescending(x => x.Year)
            .ThenByDescending(x => x.Day)
            .ToList();
        // Simplified paper rows use their own row type, which adds postal copies, the previous
        // circulation, the serial and the media id.
        viewModel.SimplifiedPaperTableRows = media?.SimplifiedPapers?.Select(x => new SimplifiedPaperTableRow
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
        }).ToList();
        // The three magazine lists reuse DailiesTableRow and add MemberCopies. None of them is
        // sorted, so rows stay in the order the API returned them.
        viewModel.MagazinesSimplifiedTableRows = media?.PeriodicalsSimplified?.Select(x => new DailiesTableRow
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
        }).ToList();
        // Unlike the dailies regulation 2013 mapping, this one does not set the SingleCopies1To50
        // and SingleCopies50To99 bands.
        viewModel.MagazinesRegulation2013TableRows = media?.PeriodicalsRegulation2013?.Select(x => new DailiesTableRow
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
        }).ToList();
        viewModel.MagazinesTableRows = media?.Periodicals?.Select(x => new DailiesTableRow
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
        }).ToList();
        // RegionName is read through ?., so a free-paper row without a Region gets a null region
        // name instead of throwing.
        viewModel.FreePapersTableRows = media?.FreePapers?.Select(x => new FreePapersTableRow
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
        }).ToList();
        // The partial model is always created, even when the response is null; in that case its
        // Informations list is null.
        viewModel.InformationPartial = new InfoCommentPartialModel()
        {
            Informations = media?.Comments?.Select(x => new InfoComment
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                ValidTo = x.ValidTo.ExtractTimestampToDate(),
            }).ToList()
        };

        // Takes the Year of the first current period whose Code is "CIRCULATION", and falls back
        // to 0 when there is no such period or no response.
        var activeYear = media?.CurrentPeriods?.FirstOrDefault(a => a.Code == "CIRCULATION")?.Year ?? 0;
        var yearList = new List<int?>();
        // Each call passes the collection's non-null check as the condition and the collection's
        // highest Year, with 0 as the fallback, as the value. For example, Dailies years 2021 and
        // 2022 give 2022.
        yearList.AddIf(media?.DailiesSimplified != null, media?.DailiesSimplified.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.DailiesRegulation2013 != null, media?.DailiesRegulation2013.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.Dailies != null, media?.Dailies.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.SimplifiedPapers != null, media?.SimplifiedPapers.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.FreePapers != null, media?.FreePapers.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.PeriodicalsSimplified != null, media?.PeriodicalsSimplified.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.PeriodicalsRegulation2013 != null, media?.PeriodicalsRegulation2013.MaxOrDefault(x => x.Year, 0));
        yearList.AddIf(media?.Periodicals != null, media?.Periodicals.MaxOrDefault(x => x.Year, 0));

        // Max over a List<int?> ignores nulls and returns null for an empty list. For example,
        // [2022, 2023] gives 2023, and a response with no collections gives null.
        var maxYear = yearList.Max();

        // This is set unconditionally, whatever data came back.
        viewModel.IsHiddenByDefault = false;
        return viewModel;
    }
}
