/*
 * Builds a media outlet's "basics" page model. It fetches one BaseBasicsResult from the API, then
 * makes one audit request per audit row and awaits those requests together. Once they finish, it
 * maps contacts, messages, KPIs, reach, comments, interests and spending into the view model. The
 * request URL is made from the request's MediaFriendly and MediaPlatform path segments, an
 * optional time parameter and the request's own query string.
 */
using Belneno.Shared.Extensions;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using System.Net.NetworkInformation;
using System.ServiceModel.Syndication;
using System.Text;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models;
using Belneno.Web.Models.Partials;
using Belneno.Shared.LegacyModels.Models.Basics;

namespace Belneno.Web.Services
{
    public partial class CommonService : ServiceBase, ICommonService
    {
        /// <summary>
        /// The new() constraint lets the method create any BaseBasicsVM subtype, but only the
        /// fields declared on BaseBasicsVM are filled here.
        /// </summary>
        public async Task<TViewModel> GetBaseBasicsModel<TViewModel>(OverviewBodyRequest request) where TViewModel : BaseBasicsVM, new() 
        {
            var res = new TViewModel();

            // Starts as an empty result so that a null API response still leaves an object for the
            // setup steps below, whose sections then come out null or empty.
            BaseBasicsResult data = new();

            // Stays empty when there are no audit rows, so AuditTableRows becomes an empty list
            // rather than null.
            IEnumerable<AuditTableRow> dataTasks = Enumerable.Empty<AuditTableRow>();

            #region GetData

            var queryString = request?.ObjectAsQueryString();

            var mediaPath = $"{request.MediaFriendly}/{request.MediaPlatform}";

            var url = new StringBuilder().Append("basics")
                .Append($"/{request.MediaFriendly}")
                .Append($"/{request.MediaPlatform}")
                .AppendIf(!string.IsNullOrEmpty(request.Time), $"?{nameof(request.Time).ToLower()}={request.Time}")
                .ToString();

            // If the time parameter already added a "?", the query string's "?" is turned into "&"
            // so the URL keeps one query separator. For example, "basics/a/b?time=x" plus "?y=1"
            // gives "basics/a/b?time=x&y=1".
            url = new StringBuilder().Append(url).AppendIfElse(url.Contains("?"), queryString.Replace("?", "&"), queryString).ToString();

            data = await api.GetDataIgnoreCase<BaseBasicsResult>(url) ?? data;

            // Each audit row asks the audit endpoint for its channel label. Each top value then
            // takes the time series whose Chain matches its Name, compared after lowercasing. If
            // nothing matches, the top value gets an empty array.
            var auditRows = data.AuditTable?.AuditRows?.Select(async x =>
            {
                var auditRowResult = await api.GetDataIgnoreCase<AuditRowResult>($"audit/{mediaPath}?channel={x.Label}");

                return new AuditTableRow
                {
                    MediaId = x.MediaId,
                    MediaName = x.MediaName,
                    Href = x.ClickUrl,
                    AuditCells = x.AuditCells?.Select(c => new AuditTableCell { Text = c.Text, Href = c.ClickUrl }).ToList(),
                    Channel = x.Label,
                    TopValues = x.TopValues.Select(x => new AuditTableRowValue
                    {
                        Name = x.Name,
                        Value = x.Value,
                        Values = auditRowResult?.AuditResult?.FirstOrDefault(a => a.Chain?.ToLower() == x.Name?.ToLower())?.Times.Select(x => (decimal?)x).ToArray() ?? Array.Empty<decimal?>()
                    }).ToList()
                };
            });

            // Comparing with true covers both a missing audit table or row list and an empty one.
            if (auditRows?.Any() == true)
            {
                dataTasks = await Task.WhenAll(auditRows);
            }

            #endregion GetData

            #region Setup


            var contact = data.Contacts?.FirstOrDefault();

            // Total reach is the KPI whose label contains "totalräckvidd". SingleOrDefault throws
            // if two KPIs match. When none matches, a new empty KPI is used, so totalReach is
            // never null below.
            var totalReach = data.KPIs?.SingleOrDefault(x => x.Label?.ToLower().Contains("totalräckvidd") == true) ?? new KPI();

            res.MediaId = data.MediaId;
            // Removes the brand suffix, so "X (varumärke)" is shown as "X".
            res.MediaName = data.MediaName?.Replace(" (varumärke)", "");

            // The owner text and its link each look up the same "ägs av" message. A duplicated
            // header makes SingleOrDefault throw.
            res.Owner = data.Messages?.SingleOrDefault(x => x.Header?.ToLower() == "ägs av")?.Text;
            res.OwnerHref = data.Messages?.SingleOrDefault(x => x.Header?.ToLower() == "ägs av")?.ClickUrl;

            // The "(mediehus)" marker is removed and the text trimmed, so "Y (mediehus)" becomes
            // "Y".
            res.MediaHouse = data.Messages?.SingleOrDefault(x => x.Header?.ToLower() == "är en del av")?.Text?.Replace("(mediehus)", "").Trim();
            res.MediaHouseHref = data.Messages?.SingleOrDefault(x => x.Header?.ToLower() == "är en del av")?.ClickUrl;

            res.Website = data.Messages?.SingleOrDefault(x => x.Header?.ToLower() == "hemsida")?.Text;

            res.VisitingAddress = contact?.VisitingAddress;
            res.VisitingCity = contact?.VisitingCity;
            res.Address = contact?.Address;
            res.City = contact?.City;
            res.PostalCode = contact?.PostalCode;
            res.Phone = contact?.Phone;
            res.Email = contact?.Email;

            res.AuditTableColumns = data.AuditTable?.AuditColumns?.Select(x => new AuditTableColumn
            {
                Group = x.Group,
                Label = x.Label,
                Source = x.Source
            }).ToList();

            res.AuditTableRows = dataTasks?.ToList();

            // Makes one header group per distinct column Group, in order of first appearance, with
            // a colspan equal to its column count. Columns grouped A, A, B give A with colspan 2
            // and B with colspan 1.
            res.AuditTableGroups = data.AuditTable?.AuditColumns?
                .GroupBy(x => x.Group,
                    x => x,
                    (groupTitle, auditColumns) => new AuditTableGroup
                    {
                        Title = groupTitle,
                        Colspan = auditColumns.Count()
                    }).ToList();

            // Print rows leave out the total-reach KPI, compared by reference. They also leave out
            // any source containing "internet", and a null Source fails that check. A row is kept
            // only if its source names rs-distribution, ts-upplaga or konsument.
            res.BrandPrintReachRows = data.KPIs?
                .Where(x => x != totalReach)
                .Where(x => x.Source?.ToLower().Contains("internet") == false)
                .Where(x => x.Source?.ToLower().Contains("rs-distribution") == true || x.Source?.ToLower().Contains("ts-upplaga") == true || x.Source?.ToLower().Contains("konsument") == true)
                .Select(x => new BrandReach
                {
                    Value = x.Value,
                    Label = x.Label?.Replace(" (print)", ""),
                    Source = x.Source
                }).ToList();

            // Digital rows need a non-null Source that does not contain "konsument" and does
            // contain "internet" or "kia". The "(digitalt)" label marker is rewritten as
            // "(desktop+mobil)".
            res.BrandDigitalReachRows = data.KPIs?
                .Where(x => x != totalReach)
                .Where(x => x.Source?.ToLower().Contains("konsument") == false)
                .Where(x => x.Source?.ToLower().Contains("internet") == true || x.Source?.ToLower().Contains("kia") == true)
                .Select(x => new BrandReach
                {
                    Value = x.Value,
                    Label = x.Label?.Replace("(digitalt)", "(desktop+mobil)"),
                    Source = x.Source
                }).ToList();

            // Because totalReach is never null here, the 0 is used only when the KPI's Value is
            // itself null.
            res.TotalReachValue = totalReach?.Value ?? 0;
            res.TotalReachSource = totalReach?.Source;

            // The table object is always created; Rows is null when the result has no reach items.
            res.ReachTable = new ReachTable
            {
                Rows = data?.ReachItems?.Select(x => new ReachTableRow
                {
                    Source = x.SurveyName,
                    Reach = x.Reach,
                    ReachPercentage = x.ReachPct,
                    PageViews = x.PageViews
                }).ToList()
            };

            res.InformationPartial = new()
            {
                Informations = data.Comments?.Select(x => new InfoComment
                {
                    Text = x.Text,
                    Code = x.Code,
                    TypeName = x.TypeName,
                    ValidFrom = x.ValidFrom.ExtractTimestampToDate(),
                    ValidTo = x.ValidTo.ExtractTimestampToDate(),
                }).ToList()
            };

            // The full and filtered interest lists share one row mapping: Name becomes Label and
            // Value becomes Reach.
            res.InterestTable = new InterestTable
            {
                MediaId = data.MediaId,
                MediaName = data.MediaName,
                InterestTableRows = data.SesameInterests?.Select(x => new InterestTableRow
                {
                    Label = x.Name,
                    Index = x.Index,
                    Reach = x.Value
                }).ToList(),
                Source = data.SesameInterestsSource,
                FilteredInterestTableRows = data.FilteredSesameInterests?.Select(x => new InterestTableRow
                {
                    Label = x.Name,
                    Index = x.Index,
                    Reach = x.Value
                }).ToList()
            };

            // Spending uses the same pattern as interests, with Value mapped to Amount.
            res.SpendingTable = new SpendingTable
            {
                MediaId = data.MediaId,
                MediaName = data.MediaName,
                Rows = data.SesameSpending?.Select(x => new SpendingTableRow
                {
                    Label = x.Name,
                    Index = x.Index,
                    Amount = x.Value,
                }).ToList(),
                Source = data.SesameSpendingSource,
                FilteredRows = data.FilteredSesameSpending?.Select(x => new SpendingTableRow
                {
                    Label = x.Name,
                    Index = x.Index,
                    Amount = x.Value,
                }).ToList()

            };
            #endregion Setup

            // Set after the setup region and copied directly from the API result.
            res.IsGoldStandard = data.IsGoldStandard;

            return res;
        }
    }
}
