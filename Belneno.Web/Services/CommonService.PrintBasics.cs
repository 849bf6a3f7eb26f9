/*
 * Builds a print-media basics view model by fetching one PrintBasicsResult from the API and
 * mapping it onto a view model type chosen by the caller. The request's friendly name and platform
 * form the endpoint path, and the request itself is appended as a query string. The result's media
 * house and package entries are turned into link information concurrently through
 * CreateLinkInformation. Flat fields, audit tables, category names, Sesame tables and comments are
 * then copied across. Most missing sections leave the matching property null, while the cover
 * picture id falls back to 0 and the table wrappers are always created.
 */
using Belneno.Shared.Extensions;
using Blazored.LocalStorage;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Partials;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;
using System.Text;
using System.Text.RegularExpressions;

namespace Belneno.Web.Services
{
    public partial class CommonService : ServiceBase, ICommonService
    {
        /// <summary>
        /// The new() constraint lets the method build a fresh TViewModel on each call, and the
        /// PlatformBasicsVM base supplies every property assigned below.
        /// </summary>
        public async Task<TViewModel> GetPrintBasicsModel<TViewModel>(OverviewBodyRequest request)
            where TViewModel : PlatformBasicsVM, new()
        {
            var model = new PrintBasicsResult();
            var viewModel = new TViewModel();

            IEnumerable<LinkInformation> packageLinks = Enumerable.Empty<LinkInformation>();
            IEnumerable<LinkInformation> mediaHouseLinks = Enumerable.Empty<LinkInformation>();

            var queryString = request?.ObjectAsQueryString();

            var friendly = request.MediaFriendly;
            var platform = request.MediaPlatform;

            // With friendly "my-paper" and platform "web" the endpoint is
            // "basics/print/my-paper/web".
            var endpoint = new StringBuilder("basics/print")
                .Append($"/{friendly}")
                .Append($"/{platform}")
                .ToString();

            // The endpoint holds a "?" only if the friendly or platform text contains one, so the
            // query string is normally appended as it is; otherwise its "?" becomes "&" to keep a
            // single query separator.
            var path = new StringBuilder()
                .Append(endpoint)
                .AppendIfElse(
                               condition: endpoint.Contains("?"),
                               appendText: queryString.Replace("?", "&"),
                               otherwise: queryString)
                .ToString();

            model = await api.GetDataIgnoreCase<PrintBasicsResult>(path);

            // A null response is replaced by an empty result so that the member accesses below
            // read null or default values instead of throwing.
            model ??= new();

            // Select is lazy, so no CreateLinkInformation call runs until the sequence is
            // enumerated below.
            var mediaHouses = model.InMediaHouses?.Select(x => CreateLinkInformation<TViewModel>(x));

            var packages = model.InPackages?.Select(x => CreateLinkInformation<TViewModel>(x));

            if (mediaHouses != null && mediaHouses.Any())
            {
                // Task.WhenAll runs the link lookups concurrently and returns the results in
                // source order; with no entries the empty defaults remain.
                mediaHouseLinks = await Task.WhenAll(mediaHouses);
            }

            if (packages != null && packages.Any())
            {
                packageLinks = await Task.WhenAll(packages);
            }

            viewModel.MediaId = model.MediaId;
            viewModel.MediaName = model.MediaName;
            viewModel.CustomerRoles = model.CustomerRoles;

            viewModel.AuditTypeCode = model.AuditTypeCode;
            viewModel.IsOrvesto = model.IsOrvesto;
            viewModel.CoverPictureId = model.CoverPicture?.Id ?? 0;
            // Without a cover picture file name, friendly "my-paper" becomes "my paper" before
            // FirstCharToUpper is applied.
            viewModel.CoverPictureText = model.CoverPicture?.FileName ?? request.MediaFriendly?.Replace('-', ' ').FirstCharToUpper();
            viewModel.ContactDetails = model.Contacts?.Select(x => new ContactDetails()
            {
                City = x.City,
                Email = x.Email,
                Label = x.Label,
                Phone = x.Phone,
                PostalCode = x.PostalCode,
                Text = x.Text,
                Ftp = x.Ftp
            })?.ToList();

            // Audit tuples become key/value pairs, with Item1 as the label and Item2 as the value.
            viewModel.CirculationInformation = model.Audit
                ?.Circulations
                ?.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))
                ?.ToList();

            viewModel.CoverageInformation = model.Audit
                ?.Coverage
                ?.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))
                ?.ToList();

            // The lookbehind matches four digits that directly follow "Räckvidd ", and "$&"
            // reinserts them, so "Räckvidd 1234" becomes "Räckvidd (helår) 1234"; every match in
            // the label is rewritten.
            viewModel.ReachInformation = model.Audit
                ?.Reach
                ?.Select(x => new KeyValuePair<string, string>(
                                                                Regex.Replace(x.Item1, @"(?<=Räckvidd )(\d{4})", @"(helår) $&"),
                                                                x.Item2))
                ?.ToList();

            viewModel.MunicipalityName = model.Audit?.MunicipalityName;

            viewModel.PackageInformation = packageLinks?.ToList();
            viewModel.MediaHouseInformation = mediaHouseLinks?.ToList();
            viewModel.Frequency = model.Frequency;
            viewModel.PublishingDays = model.PublishingDays;
            viewModel.MemberTU = model.MemberTU;
            viewModel.MemberST = model.MemberST;
            viewModel.MemberGF = model.MemberGF;
            viewModel.TargetAudience = model.TargetMediaText?.Text;
            viewModel.Subject = model.SubjectMediaText?.Text;
            viewModel.OrganMediaText = model.OrganMediaText?.Text;

            // Names are flattened two levels deep, direct children first and then grandchildren,
            // so children A (with A1, A2) and B give [A, B, A1, A2]; deeper levels are dropped. If
            // the top category is null, the whole chain short-circuits to null.
            viewModel.PeriodicalCategory = model.PeriodicalCategory
                ?.ChildCategories
                ?.Select(x => x.Name)
                .Concat(model.PeriodicalCategory
                              ?.ChildCategories
                              ?.SelectMany(x => x.ChildCategories)
                              ?.Select(y => y.Name) ?? Enumerable.Empty<string>())
                              ?.ToList();

            // Same two-level flattening as the periodical categories, applied to the daily
            // category tree.
            viewModel.DailyCategory = model.DailyCategory
                ?.ChildCategories
                ?.Select(x => x.Name)
                ?.ToList()
                .Concat(model.DailyCategory
                              ?.ChildCategories
                              ?.SelectMany(x => x.ChildCategories)
                              ?.Select(y => y.Name) ?? Enumerable.Empty<string>())
                              ?.ToList();

            viewModel.Founded = model.Media?.Founded;
            viewModel.Website = model.Media?.HomePage;

            // Full and filtered interest rows map the same way, Name to Label and Value to Reach;
            // the table object exists even when both lists are null.
            viewModel.InterestTable = new()
            {
                MediaId = model.MediaId,
                MediaName = model.MediaName,
                InterestTableRows = model.SesameInterests
                    ?.Select(x => new InterestTableRow
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Reach = x.Value
                    })
                    .ToList(),
                Source = model.SesameInterestsSource,
                FilteredInterestTableRows = model.FilteredSesameInterests
                    ?.Select(x => new InterestTableRow()
                    {
                        Label = x.Name,
                        Index = x.Index,
                        Reach = x.Value
                    }).ToList()
            };

            // Spending rows mirror the interest rows, except that Value goes to Amount.
            viewModel.SpendingTable = new()
            {
                MediaId = model.MediaId,
                MediaName = model.MediaName,
                Rows = model.SesameSpending
                            ?.Select(x => new SpendingTableRow()
                            {
                                Label = x.Name,
                                Index = x.Index,
                                Amount = x.Value
                            })
                            ?.ToList(),
                Source = model.SesameSpendingSource,
                FilteredRows = model.FilteredSesameSpending
                            ?.Select(x => new SpendingTableRow()
                            {
                                Label = x.Name,
                                Index = x.Index,
                                Amount = x.Value
                            })
                            .ToList()
            };

            // The source text comes from the first current period coded "REACH", or is empty when
            // there is none; the advertiser chart below uses "RM" the same way.
            viewModel.ConsumerTableSource = model.CurrentPeriods
                ?.FirstOrDefault(x => x.Code == "REACH")
                ?.Source ?? string.Empty;

            viewModel.AdvertiserHBarChartSource = model.CurrentPeriods
                ?.FirstOrDefault(x => x.Code == "RM")
                ?.Source ?? string.Empty;

            // Each comment's validity timestamps are converted to dates through
            // ExtractTimestampToDate.
            viewModel.InformationPartial = new()
            {
                Informations = model?.Comments
                ?.Select(x => new InfoComment()
                {
                    Text = x.Text,
                    Code = x.Code,
                    TypeName = x.TypeName,
                    ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                    ValidTo = x.ValidTo.ExtractTimestampToDate()
                })
                ?.ToList()
            };

            viewModel.IsGoldStandard = model.IsGoldStandard;

            return viewModel;
        }
    }
}
