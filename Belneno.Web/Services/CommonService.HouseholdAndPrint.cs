/*
 * Builds view models for the household coverage and print pages by fetching results through the
 * shared api client and copying their fields into rows, select options and info comments. Each
 * method makes one api call and then maps the result, using fixed defaults when the result or a
 * looked-up value is null. Comments are mapped the same way in two methods, with
 * ExtractTimestampToDate turning their validity timestamps into dates.
 */
using Belneno.Shared;
using Belneno.Shared.Extensions;
using Belneno.Shared.Models.Results;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Models.Partials;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Items;

namespace Belneno.Web.Services;

public partial class CommonService : ServiceBase, ICommonService
{

    #region HOUSEHOLD
    public async Task<HouseholdVM> GetHouseholdModel(OverviewBodyRequest request)
    {
        var result = new CoverageResult();
        var vm = new HouseholdVM();

        // The request is turned into a URL suffix, so the coverage endpoint becomes "coverages/"
        // followed by that suffix.
        var appendix = GetBodyRequestAsUrlAppend(request);
       
        var coverageUrl = $"coverages/{appendix}";
        result = await api.GetData<CoverageResult>(coverageUrl);

        // Takes the Year of the period coded CIRCULATION; a null result, null periods or no match
        // all fall back to 2018.
        vm.CurrentPeriod = result?.CurrentPeriods?.FirstOrDefault( a => a.Code == "CIRCULATION")?.Year ?? 2018;

        // A null CoverageItems short-circuits the chain, so TsTableRows stays null rather than
        // becoming an empty list.
        vm.TsTableRows = result?.CoverageItems?.Select(x =>
            new TsTableRow
            {
                #region MyFields
                CirculationName = x.CirculationName,
                Circulation = x.Circulation,
                Coverage = x.Coverage,
                MediaId = x.MediaId,
                MediaName = x.MediaName,
                Period = x.Period,
                Reach = x.Reach,
                ReachPct = x.ReachPct,
                RegionHouseholds = x.RegionHouseholds,
                RegionName = x.RegionName,
                RegionPopulation = x.RegionPopulation,
                #endregion MyFields
            })?.ToList();

        // The partial is always created, but its Informations is null when the result carries no
        // comments.
        vm.InformationPartial = new InfoCommentPartialModel
        {
            Informations = result?.Comments?.Select(x => new InfoComment()
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                ValidTo = x.ValidTo.ExtractTimestampToDate()

            })?.ToList()
        };

        return vm;
    }
    #endregion HOUSEHOLD

    #region PRINT

    public async Task<EditorialVM> GetEditorialSchedules(int mediaId, OverviewBodyRequest request)
    {
        var vm = new EditorialVM();
        // With a null request the query string is null, and concatenation then leaves the URL as
        // just the media path.
        var requestString = request?.ObjectAsQueryString();
        var url = $"https://catalog.example/Advertising/Print/EditorialSchedules/{mediaId}" + requestString;
        var result = await api.GetData<EditorialSchedulesResult>(url);

        // The first schedule is the preselected one; 0 when there are none.
        vm.EditorialScheduleId = result?.EditorialSchedules?.FirstOrDefault()?.Id ?? 0;
        // Keys are schedule Ids, so two schedules sharing an Id make ToDictionary throw.
        vm.EditorialSelectOptions = result?.EditorialSchedules?.ToDictionary(x => x.Id, x => x.Name);
        vm.OrderTableRows = result?.MediaTexts?.Select(x => new OrderTableRow
        {
            Id = x.Id,
            Text = x.Text,
            Type = x.TextTypeName
        }).ToList();

        return vm;
    }

    /// <summary>
    /// Any PlatformBasicsVM subtype with a parameterless constructor gets the same print basics
    /// filled in.
    /// </summary>
    public async Task<TViewModel> BuildBasicVM<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new()
    {
        var result = await api.GetData<PrintBasicsResult>($"{APIManager.API_MEDIA_URL}/print") ;
        // The circulation period is looked up twice, once for the month name (default "Missing")
        // and once for the year (default 2023).
        var vm = new TViewModel
        {
            CurrentPeriod = result?.CurrentPeriods?.FirstOrDefault(x => x.Code == Constants.PeriodCircDefName)?.MonthName ?? "Missing",
            CurrentPeriodYear = result?.CurrentPeriods?.FirstOrDefault(x => x.Code == Constants.PeriodCircDefName)?.Year ?? 2023,
            OutOfRange = result?.OutOfRangePeriod?.Query ?? 0,
            OutOfRangeStart = result?.OutOfRangePeriod?.Start ?? 0,
            OutOfRangeEnd = result?.OutOfRangePeriod?.End ?? 0
        };

        // Null comments become an empty list, so Informations here is always a list.
        var comments = result?.Comments ?? new List<Comment>();
        vm.InformationPartial = new InfoCommentPartialModel
        {
            Informations = comments.Select(x => new InfoComment()
            {
                Text = x.Text,
                Code = x.Code,
                TypeName = x.TypeName,
                ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                ValidTo = x.ValidTo.ExtractTimestampToDate()
            }).ToList()
        };

        return vm;
    }

    #endregion PRINT

}
