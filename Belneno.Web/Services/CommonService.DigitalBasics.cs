/*
 * Builds the view model for a digital media outlet's basics page. It forms a backend route from
 * the request's friendly name and platform, appends the request as a query string, and fetches a
 * DigitalBasicsResult through api. Media house and package entries are turned into link
 * information by CreateLinkInformation, and those lookups are awaited together before a new
 * TViewModel is filled from the result. Absent parts of the backend result mostly leave the
 * matching properties null, zero or empty rather than failing.
 */
using Belneno.Shared.Extensions;
using Belneno.Shared.Constants;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Results;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using System.Text;
using Belneno.Web.Models.Partials;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Belneno.Web.Services
{
    public partial class CommonService : ServiceBase, ICommonService
    {
        /// <summary>
        /// TViewModel needs a parameterless constructor so the result can be built with an object
        /// initializer. request is dereferenced for MediaFriendly and MediaPlatform, so callers
        /// must pass one.
        /// </summary>
        public async Task<TViewModel> GetDigitalBasicsModel<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new()
        {
            // fetch the data from the backend
            var computedResult = new DigitalBasicsResult();
            var viewModel = new TViewModel();
            // Starting from an empty sequence means that when the backend sends no media houses,
            // the model gets an empty list rather than null.
            var inMediaHouses = Enumerable.Empty<LinkInformation>();
            // Same as above for packages: with none returned, PackageInformation ends up as an
            // empty list.
            var inMediaPackages = Enumerable.Empty<LinkInformation>();

            // Serializes the request's values as a query string, which is appended to the route
            // below.
            var outputParameters = request?.ObjectAsQueryString();

            var mediaFriendly = request.MediaFriendly;
            var mediaPlatform = request.MediaPlatform;

            // For example, MediaFriendly "city-news" and MediaPlatform "web" give
            // "basics/digital/city-news/web". A null value leaves an empty segment, as in
            // "basics/digital//web".
            var route = new StringBuilder("basics/digital").Append($"/{mediaFriendly}").Append($"/{mediaPlatform}").ToString();

            // If the route already held a "?", a second one would break the URL, so the
            // alternative argument turns the query string's "?" into "&" and joins it as further
            // parameters.
            var routeWithOutputParams = new StringBuilder().Append(route).AppendIfElse(route.Contains("?"), outputParameters.Replace("?", "&"), outputParameters);
            {

                var result = await api.GetDataIgnoreCase<DigitalBasicsResult>(routeWithOutputParams.ToString());
                // A null reply is replaced by an empty result so the mapping below can read its
                // members without a null check on computedResult itself.
                computedResult = result ?? new DigitalBasicsResult();
            }


            // Each entry maps to an asynchronous CreateLinkInformation call. A null InMediaHouses
            // list makes the whole sequence null, which the checks below handle.
            var inMediaHousesTasks = computedResult.InMediaHouses?.Select(CreateLinkInformation<TViewModel>);
            var inMediaPackagesTasks = computedResult.InPackages?.Select(CreateLinkInformation<TViewModel>);

            if (inMediaHousesTasks != null && inMediaHousesTasks.Any())
            {
                // Task.WhenAll runs the lookups concurrently and returns their results in the same
                // order as the source entries.
                inMediaHouses = await Task.WhenAll(inMediaHousesTasks);
            }

            if (inMediaPackagesTasks != null && inMediaPackagesTasks.Any())
            {
                // Package lookups are awaited only after the media house lookups have finished, so
                // the two groups do not overlap.
                inMediaPackages = await Task.WhenAll(inMediaPackagesTasks);
            }

            // A contact gets a label, its task name or else its situation name, only when some
            // email or phone is found on it or its person. Audit tuples become key/value pairs of
            // Item1 and Item2. The table sources come from the first current period coded "REACH"
            // or "RM", or are empty when there is none. If Category or its ChildCategories is
            // null, the whole category chain short-circuits and PeriodicalCategory is null.
            // CoverPictureId is 0 when there is no cover picture.
            var viewModelResult = new TViewModel
            {
                MediaId = computedResult.MediaId,
                MediaName = computedResult.MediaName,
                CustomerRoles = computedResult.CustomerRoles,
                AuditTypeCode = computedResult.AuditTypeCode,
                IsOrvesto = computedResult.IsOrvesto,
                CoverPictureId = computedResult.CoverPicture?.Id ?? 0,
                CoverPictureText = computedResult.CoverPicture?.FileName ?? request.MediaFriendly?.Replace('-', ' ')?.FirstCharToUpper(),
                ContactDetails = computedResult.OtherContacts?.Select(x => new ContactDetails()
                {
                    City = x.City,
                    Email = x.Email ?? x.Person?.Email,
                    Label = (x.Email ?? x.Person?.Email ?? x.Phone ?? x.Person?.Phone) is not null ? x.Task?.Name ?? x.Situation?.Name : null,
                    Phone = x.Phone ?? x.Person?.Phone,
                    PostalCode = x.PostalCode,
                    Text = x.Text
                })?.ToList(),
                CirculationInformation = computedResult.Audit?.Circulations?.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))?.ToList(),
                CoverageInformation = computedResult.Audit?.Coverage?.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))?.ToList(),
                ReachInformation = computedResult.Audit?.Reach?.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))?.ToList(),
                MunicipalityName = computedResult.Audit?.MunicipalityName,
                PackageInformation = inMediaPackages?.ToList(),
                MediaHouseInformation = inMediaHouses?.ToList(),
                TargetAudience = computedResult.TargetMediaText?.Text,
                PeriodicalCategory = computedResult.Category?.ChildCategories?.Select(x => x.Name)
                                        .Concat(computedResult.Category?.ChildCategories?.SelectMany(x => x.ChildCategories)
                                        .Select(y => y.Name) ?? Enumerable.Empty<string>())?.ToList(),
                Founded = computedResult.Media?.Founded,
                Website = computedResult.Media?.HomePage,
                InterestTable = new InterestTable()
                {
                    MediaId = computedResult.MediaId,
                    MediaName = computedResult.MediaName,
                    InterestTableRows = computedResult.SesameInterests?.Select(x => new InterestTableRow()
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Reach = x.Value
                    })?.ToList(),
                    Source = computedResult.SesameInterestsSource,
                    FilteredInterestTableRows = computedResult.FilteredSesameInterests?.Select(x => new InterestTableRow()
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Reach = x.Value
                    })?.ToList()
                },
                SpendingTable = new SpendingTable()
                {
                    MediaId = computedResult.MediaId,
                    MediaName = computedResult.MediaName,
                    Rows = computedResult.SesameSpending?.Select(x => new SpendingTableRow()
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Amount = x.Value
                    })?.ToList(),
                    Source = computedResult.SesameSpendingSource,
                    FilteredRows = computedResult.FilteredSesameSpending?.Select(x => new SpendingTableRow()
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Amount = x.Value
                    })?.ToList()
                },
                ConsumerTableSource = computedResult.CurrentPeriods?.FirstOrDefault(x => x.Code is "REACH")?.Source ?? string.Empty,
                AdvertiserHBarChartSource = computedResult.CurrentPeriods?.FirstOrDefault(x => x.Code is "RM")?.Source ?? string.Empty,
                InformationPartial = new InfoCommentPartialModel
                {
                    Informations = computedResult?.Comments?.Select(x => new InfoComment
                    {
                        Text = x.Text,
                        Code = x.Code,
                        TypeName = x.TypeName,
                        ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                        ValidTo = x.ValidTo.ExtractTimestampToDate(),
                    })?.ToList()
                },
                IsGoldStandard = computedResult.IsGoldStandard
            };

            // The cover text falls back to the friendly name with '-' turned into spaces and the
            // first letter raised, e.g. "city-news" becomes "City news". Category names list the
            // direct children first, then the grandchildren. Comment dates are read as Unix
            // milliseconds and shown as "yyyy-MM-dd" in UTC, e.g. 0 becomes "1970-01-01"; a missing
            // or unreadable value gives no date.
            return viewModelResult;
        }
    }
}
