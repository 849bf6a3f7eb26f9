/*
 * Loads report tables, audit overviews, reach, interest, traffic, heatmap and keyword-hit data
 * over HTTP, reshapes the responses into view models and table rows, and keeps the session's
 * selected media and topics in step with the shared state. Most report methods follow one path:
 * build a URL from arguments and state, send the request, call EnsureSuccessStatusCode,
 * deserialize, throw any NetworkException that NetworkException.Create derives from the body's
 * Status, then project the data. Session methods change the local state lists first and then post
 * the whole list. The overview loaders show an error alert on failure and rethrow, so callers
 * still see the exception.
 */
using Belneno.Shared.Extensions;
using CurrieTechnologies.Razor.SweetAlert2;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Pages;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Belneno.Web.Services
{
    /// <summary>
    /// The class is not partial and declares no instance fields. The http, state, alert, server and
    /// url members used throughout are therefore inherited from ServiceBase, and every method reads
    /// and changes that same shared state object.
    /// </summary>
    public class CommonService : ServiceBase, ICommonService
    {
        /// <summary>
        /// The session is updated before FinalizeHandleSelectedMedia runs, because the two calls
        /// are awaited in that order. The replaced media returned by AddMediaToSession is not used
        /// here.
        /// </summary>
        public async Task<ModalModel> HandleSelectedMedia(SelectMedia message)
        {
            PageBase parentPage = message.ParentPage;
            StateManager state = message.State;

            // The throbber is switched on before the first await and switched off only after the
            // modal model is ready, so it stays visible while both calls run.
            state.ThrobberVisible = true;
            await AddMediaToSession(message.MediaId, message.MediaName);
            ModalModel model = await FinalizeHandleSelectedMedia(parentPage, state, message.MediaId);
            state.ThrobberVisible = false;
            return model;
        }

        /// <summary>
        /// Turns the raw browser query string into a QueryStringModel and posts it to the session.
        /// A non-success status makes EnsureSuccessStatusCode throw HttpRequestException, and
        /// nothing is returned on success.
        /// </summary>
        public async Task AdoptBrowserQueryString(string queryString)
        {
            QueryStringModel model = GetQueryStringModel(queryString);
            using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("session/applyurl", model);
            httpResponse.EnsureSuccessStatusCode();
        }

        public async Task<MediaModel?> AddMediaToSession(int mediaId, string mediaName)
        {
            MediaModel? oldMedia = null;
            MediaModel newMedia = new() { MediaId = mediaId, MediaName = mediaName };
            // The media in the first slot is replaced, or added when the list is empty. The server
            // gets the whole list. The replaced media is returned so the caller can restore
            // it, and it is null when the list was empty.
            if (state.SelectedPlatforms.Any())
            {
                oldMedia = state.SelectedPlatforms[0];
                state.SelectedPlatforms[0] = newMedia;
            }
            else
            {
                state.SelectedPlatforms.Add(newMedia);
            }
            using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("session/setselections", state.SelectedPlatforms);
            httpResponse.EnsureSuccessStatusCode();
            return oldMedia;
        }

        /// <summary>
        /// Requests fresh selection data for the current period and language. The null-forgiving
        /// operator only silences the compiler, so a JSON null body reaches the caller as null.
        /// </summary>
        public async Task<SelectionData> GetNewSelectionData() =>
            (await http.GetFromJsonAsync<SelectionData>($"session/newselectiondata?currentperiodid={state.CurrentPeriodId}&languageid={state.LanguageId}"))!;

        /// <summary>
        /// Refuses to remove the last selected media. With exactly one entry, the returned alert
        /// has CanRemovalProceed set to false plus a header and a message, and neither the state
        /// nor the session changes. Otherwise the media is removed locally and the remaining list
        /// is posted.
        /// </summary>
        public async Task<AlertModel> RemoveMediaFromSession(int mediaId)
        {
            AlertModel model = new() { CanRemovalProceed = true };
            if (state.SelectedPlatforms.Count == 1)
            {
                model.CanRemovalProceed = false;
                model.Header = "Medievalet togs inte bort";
                model.Message = "En yta måste alltid vara vald. För att byta yta ska du istället göra ett nytt val och där ladda bytet.";
            }
            else
            {
                // Single throws InvalidOperationException when no selected media has this id or
                // when more than one does. An empty list also reaches this branch and throws here.
                MediaModel medium = state.SelectedPlatforms.Single(x => x.MediaId == mediaId);
                state.SelectedPlatforms.Remove(medium);
                using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("session/setselections", state.SelectedPlatforms);
                httpResponse.EnsureSuccessStatusCode();
            }
            return model;
        }

        /// <summary>
        /// Unlike media removal, there is no minimum count: the last topic can be removed, and the
        /// returned alert always allows the removal. Single throws when the topic id is missing or
        /// duplicated, and this happens before anything is posted.
        /// </summary>
        public async Task<AlertModel> RemoveTopicFromSession(int topicId)
        {
            AlertModel model = new() { CanRemovalProceed = true };
            TopicModel topic = state.Topics.Single(x => x.TopicId == topicId);
            state.Topics.Remove(topic);
            using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("session/settopics", state.Topics);
            httpResponse.EnsureSuccessStatusCode();
            return model;
        }

        /// <summary>
        /// Posts an anonymous object holding Source and PropertyName. The response status is not
        /// checked, so a failing status raises nothing here.
        /// </summary>
        public async Task SaveToSession(object? source, string? propertyName)
        {
            await http.PostAsJsonAsync("session/saveevent", new { Source = source, PropertyName = propertyName });
        }

        /// <summary>
        /// Builds the booking table for an order report by grouping rows per day abbreviation. Only
        /// this grouped table is returned.
        /// </summary>
        public async Task<TableResponseModel<TableRow>> GetOrdersTable(int id, string type)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync("report/Order?id=" + id + "&type=" + type);
            httpResponse.EnsureSuccessStatusCode();
            EditorialSchedulesMediaTextResponse response = await httpResponse.Content.ReadFromJsonAsync<EditorialSchedulesMediaTextResponse>();
            // EnsureSuccessStatusCode has already passed at this point, so any error caught here
            // is one that arrives in the body's Status together with a successful HTTP status.
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            var table1Rows = from a in response.Data
                             group a by new { a.Text, a.TextTypeName, a.DayAbbreviation }
                             into x
                             select x.First();
            var table1 = new TableResponseModel<TableRow> { Data = table1Rows.Select(x => (TableRow)new OrderTableRow { Id = x.Id, Text = x.Text, Type = x.TextTypeName }).ToList() };

            // Sorting before GroupBy fixes the group order, because GroupBy yields groups in the
            // order each key first appears. Each group takes the latest booking, cancellation and
            // material day by Max.
            var table2Rows = response.Data
                .OrderBy(x => x.DayAbbreviation)
                .GroupBy(x => new { x.DayAbbreviation }).Select(g => new BookingTableRow
                {
                    BookingDay = g.Max(e => e.BookingDay),
                    CancellationDay = g.Max(e => e.CancellationDay),
                    Days = g.Key.DayAbbreviation,
                    MaterialDay = g.Max(e => e.MaterialDay),
                    Position = g.Key.DayAbbreviation?.Contains("Lör") == true ? 8 : g.Key.DayAbbreviation?.Contains("Sön") == true ? 9 : (int?)null
                }).OrderBy(x => x.Position);


            var table2 = new TableResponseModel<TableRow> { Data = table2Rows.Select(x => (TableRow)x).ToList() };

            return table2;
        }

        /// <summary>
        /// Maps each edition to a release row. The booking, cancellation and material columns take
        /// the nested day's DateName and stay null when that day is missing. Name is always null.
        /// </summary>
        public async Task<TableResponseModel<TableRow>> GetReleaseTable(int id, string type)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync("report/Release?id=" + id + "&type=" + type);
            httpResponse.EnsureSuccessStatusCode();
            EditionResponse response = await httpResponse.Content.ReadFromJsonAsync<EditionResponse>();
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            var table = new TableResponseModel<TableRow> { Data = response.Data.Select(x => (TableRow)new ReleaseTableRow { BookingDay = x.BookingDay?.DateName, CancellationDay = x.CancellationDay?.DateName, DateName = x.DateName, Name = null, Number = x.Number, MaterialDay = x.MaterialDay?.DateName }).ToList() };
            return table;
        }

        /// <summary>
        /// Copies each media section's size and page-format fields into a row one to one. Nothing
        /// is filtered or sorted, so the rows keep the server's order.
        /// </summary>
        public async Task<TableResponseModel<TableRow>> GetFormatTable(int id, string type)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync("report/Format?id=" + id + "&type=" + type);
            httpResponse.EnsureSuccessStatusCode();
            MediaSectionResponse response = await httpResponse.Content.ReadFromJsonAsync<MediaSectionResponse>();
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            var table = new TableResponseModel<TableRow> { Data = response.Data.Select(x => (TableRow)new MediaSectionTableRow { Id = x.Id, Name = x.Name, Width = x.Width, Height = x.Height, PageFormatId = x.PageFormatId, PageFormatName = x.PageFormatName, PageFormatCode = x.PageFormatCode }).ToList() };
            return table;
        }

        public async Task<TableResponseModel<TableRow>> GetMaterialSpecificationTable(int id, string type)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync("report/attachmentmediatext?id=" + id + "&type=" + type);
            httpResponse.EnsureSuccessStatusCode();
            AttachmentMediaTextResponse response = await httpResponse.Content.ReadFromJsonAsync<AttachmentMediaTextResponse>();
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            // Text types get a "Typ " prefix, so a TextType of 2 becomes "Typ 2".
            var table = new TableResponseModel<TableRow> { Data = response.Data.Select(x => (TableRow)new MediaTextTableRow { Id = x.Id, Text = x.Text, Type = "Typ " + x.TextType }).ToList() };
            return table;
        }

        /// <summary>
        /// Returns the coverage rows for the media id. When the state holds a current period with
        /// code "CIRCULATION", it also returns a second row set from the media-circulation report;
        /// without such a period, Circulation keeps whatever value the view model starts with.
        /// </summary>
        public async Task<TsTableResponseViewModel> GetCirculationCoverageTable(int id)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync("report/coverage?id=" + id);
            httpResponse.EnsureSuccessStatusCode();
            var response = await httpResponse.Content.ReadFromJsonAsync<CoverageResponse>();
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            // SingleOrDefault gives null when no period has this code and throws when more than
            // one does.
            CurrentPeriod? circulationPlatformPeriod = state.CurrentPeriods.SingleOrDefault(a => a.Code == "CIRCULATION");
            var table = new TsTableResponseViewModel { Coverage = response.Data.Select(x => (TsTableRow)new TsTableRow { CirculationName = x.CirculationName, Circulation = x.Circulation, Coverage = x.Coverage, MediaId = x.MediaId, MediaName = x.MediaName, Period = x.Period, Reach = x.Reach, ReachPct = x.ReachPct, RegionHouseholds = x.RegionHouseholds, RegionName = x.RegionName, RegionPopulation = x.RegionPopulation }
            ).ToList() };
            // In this second request, the method's id goes into the mediaid parameter, while id
            // carries the circulation period's CurrentPeriodId.
            if (circulationPlatformPeriod != null)
            {
                using HttpResponseMessage httpResponseCirculation = await http.GetAsync("report/mediacirculation?id=" + circulationPlatformPeriod.CurrentPeriodId + "&mediaid=" + id);
                httpResponseCirculation.EnsureSuccessStatusCode();
                var responseCirculation = await httpResponseCirculation.Content.ReadFromJsonAsync<CoverageResponse>();
                NetworkException? networkErrorCirculation = NetworkException.Create(responseCirculation.Status);
                if (networkErrorCirculation is not null) { throw networkErrorCirculation; }
                var tableCirculation = new TsTableResponseViewModel { Coverage = responseCirculation.Data.Select(x => (TsTableRow)new TsTableRow { CirculationName = x.CirculationName, Circulation = x.Circulation, Coverage = x.Coverage, MediaId = x.MediaId, MediaName = x.MediaName, Period = x.Period, Reach = x.Reach, ReachPct = x.ReachPct, RegionHouseholds = x.RegionHouseholds, RegionName = x.RegionName, RegionPopulation = x.RegionPopulation }
            ).ToList() };
                // Only the Coverage list of the temporary view model is kept; it becomes the
                // result's Circulation list.
                table.Circulation = tableCirculation.Coverage;
            }
            return table;
        }

        /// <summary>
        /// Chooses the comment source from the counts. Exactly ["1","0","0"] reads media comments
        /// and exactly ["0","1","0"] reads topic comments. Any other array, including a null one or
        /// one of another length, reads the combined comments. The chosen task is awaited once, and
        /// its tuple supplies the waiting time and the comment data.
        /// </summary>
        public async Task<InfoModalModel> GetInfoForInfoModal()
        {
            var (mediaId, topicId, serviceId) = state.GetFirstMediaIdAndFirstTopicIdAndSelectedService();
            var (waitingTime, result) = await ((await GetCommentCounts(mediaId, topicId, serviceId)) switch
            {
                ["1", "0", "0"] => GetMediaComments(mediaId),
                ["0", "1", "0"] => GetTopicComments(topicId),
                _ => GetCombinedComments(mediaId, topicId, serviceId)
            });
            // ValidFrom and ValidTo are read as Unix milliseconds and shown as UTC dates. A missing
            // or unreadable value gives no date.
            return new InfoModalModel { WaitingTime = waitingTime, Comments = result.Data.Select(x => new InfoComment { Text = x.Text, Code = x.Code, TypeName = x.TypeName, ValidFrom = x.ValidFrom.ExtractTimestampToDate(), ValidTo = x.ValidTo.ExtractTimestampToDate() }).ToList() };
        }

        /// <summary>
        /// Builds the comment-count query in one of two forms. With PeriodTypeAdjusted set, it
        /// sends a timespan and the traffic start and end dates without zero padding, so day 5 of
        /// month 3 renders as the year followed by -3-5, and a null date leaves its parameter
        /// empty. Otherwise it sends the real view period id, the lower-cased period type name with
        /// "s" appended, and the view year. The ! there requires ViewPeriodReal to be set.
        /// </summary>
        private async Task<string[]> GetCommentCounts(int? mediaId, int? topicId, int serviceId)
        {
            string urlEnd = state.PeriodTypeAdjusted ? $"timespan={ViewPeriodType.ToString().ToLower()}&beginningdate={state.TrafficStart?.ToString("yyyy-M-d")}&endingdate={state.TrafficEnd?.ToString("yyyy-M-d")}" : $"periodid={state.ViewPeriodReal!.Id}&period={ViewPeriodType.ToString().ToLower()}s&year={state.ViewYearReal}";
            // A null mediaId or topicId interpolates as an empty value, giving for example
            // mediaid=&topicid=7.
            string url = $"comment/count?{urlEnd}&mediaid={mediaId}&topicid={topicId}&serviceid={serviceId}";
            using HttpResponseMessage httpResponse = await http.GetAsync(url);
            httpResponse.EnsureSuccessStatusCode();
            return await httpResponse.Content.ReadFromJsonAsync<string[]>();
        }

        /// <summary>
        /// Sends the rows and templates as an Excel export named after the current web's display
        /// name. When the returned Status is "403", the alert gets an error message, an error icon
        /// and an OK button, and FileGuid stays unset. Otherwise FileGuid is the returned Data
        /// string with ".xlsx" appended, so abc becomes abc.xlsx.
        /// </summary>
        public async Task<AlertModel> ExportTable(ClientTableRowExport rawRows, string sheetName)
        {
            AlertModel response = new();
            ExportTableExcel model = new() { Data = rawRows.Data, Filename = state.CurrentWeb.DisplayName + ".xlsx", SheetName = sheetName, Templates = rawRows.Templates };
            using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("file/exporttable", model);
            httpResponse.EnsureSuccessStatusCode();
            string? jsonString = await httpResponse.Content.ReadAsStringAsync();
            // The body is read as text and deserialized with JsonSerializer's default options, not
            // the web defaults that ReadFromJsonAsync applies elsewhere in this class.
            APIResponse APIresponse = System.Text.Json.JsonSerializer.Deserialize<APIResponse>(jsonString);
            if (APIresponse.Status == "403")
            {
                response.Message = "Filen är tyvärr för stor och kan inte exporteras";
                response.IconType = SweetAlertIcon.Error;
                response.ConfirmButtonText = "OK";
            }
            else
            {
                response.FileGuid = APIresponse.Value<string>("Data") + ".xlsx";
            }

            return response;
        }

        /// <summary>
        /// Holds the 26 letters A to Z followed by Å, Ä and Ö, 29 characters in all, in that order.
        /// </summary>
        private static char[] _alphabet = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', 'Å', 'Ä', 'Ö' };

        /// <summary>
        /// Returns the Monday that starts the given week, found through the year's first Thursday.
        /// Thursday minus January 1's weekday lands on that Thursday, which can be up to three days
        /// back in the previous year. The week check uses the current culture's calendar with the
        /// first-four-day-week rule and Monday as the first day. Example: if January 1 is a
        /// Wednesday, the offset is 1 and the Thursday is January 2, in week 1. weekNum then drops
        /// by one, so week 1 yields January 2 minus three days, Monday December 30 of the year
        /// before.
        /// </summary>
        private static DateTimeOffset FirstDateOfWeekISO8601(int year, int weekOfYear)
        {
            DateTimeOffset jan1 = new DateTimeOffset(year, 1, 1, 0, 0, 0, TimeSpan.Zero);
            int daysOffset = DayOfWeek.Thursday - jan1.DayOfWeek;

            DateTimeOffset firstThursday = jan1.AddDays(daysOffset);
            int firstWeek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstThursday.DateTime, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            int weekNum = weekOfYear;
            // When the first Thursday belongs to the prior year's last week, the week number is
            // used unchanged. For example, January 1 on a Friday gives offset −1 and week 52 or
            // 53, so week 1 lands seven days after that Thursday and three days back, on Monday
            // January 4.
            if (firstWeek <= 1)
            {
                weekNum -= 1;
            }
            DateTimeOffset result = firstThursday.AddDays(weekNum * 7);
            return result.AddDays(-3);
        }

        /// <summary>
        /// Follows the same export flow and "403" handling as ExportTable, but posts to the brand
        /// export. Each row is rebuilt as a new ClientTableRow carrying only a copied RowData list,
        /// so no other property of the incoming rows is sent.
        /// </summary>
        public async Task<AlertModel> ExportBrands(ClientTableRowExport rawRows, string sheetName)
        {
            AlertModel response = new();
            ExportTableExcel model = new()
            {
                Data = rawRows.Data.Select(y => new ClientTableRow
                {
                    RowData = y.RowData.Select(z => z).ToList()
                }).ToList(),
                Filename = state.CurrentWeb.DisplayName + ".xlsx",
                SheetName = sheetName,
                Templates = rawRows.Templates
            };
            using HttpResponseMessage httpResponse = await http.PostAsJsonAsync("file/exportbrand", model);
            httpResponse.EnsureSuccessStatusCode();

            string? jsonString = await httpResponse.Content.ReadAsStringAsync();
            APIResponse APIresponse = System.Text.Json.JsonSerializer.Deserialize<APIResponse>(jsonString);
            if (APIresponse.Status == "403")
            {
                response.Message = "Filen är tyvärr för stor och kan inte exporteras";
                response.IconType = SweetAlertIcon.Error;
                response.ConfirmButtonText = "OK";
            }
            else
            {
                response.FileGuid = APIresponse.Value<string>("Data") + ".xlsx";
            }

            return response;
        }

        /// <summary>
        /// Fills two view models, one for the turnover service and one for reach, by running each
        /// service's GetData in turn and timing it. Comment counts are fetched only when state.Hit
        /// is set, using the real view period, the month period and serviceid 0; otherwise the
        /// third tuple element is null. The first failure stops the sequence.
        /// </summary>
        public async Task<(TViewModel, TViewModel, string[]?)> GetOverviewFromBaseBasics<TViewModel>() where TViewModel : BaseBasicsVM, new()
        {
            var tsTurnover = new TViewModel { Name = "Upplaga" };
            var racking = new TViewModel { Name = "Räckvidd" };
            string[]? infoData;
            // The nested deconstruction first splits GetTitleAudits' pair into the waiting time
            // and the AuditResponse. It then splits the AuditResponse into TsAudit,
            // KpisFromRequest and PartTables, which requires AuditResponse to deconstruct into
            // three parts.
            try
            {
                (tsTurnover.WaitingTime, (tsTurnover.TsAudit, tsTurnover.KpisFromRequest, tsTurnover.PartTables)) = await GetTitleAudits(ServicesManager.TreasureTurnover);
                (racking.WaitingTime, (racking.TsAudit, racking.KpisFromRequest, racking.PartTables)) = await GetTitleAudits(ServicesManager.Reach);
                infoData = state.Hit switch
                {
                    null => null,
                    _ => await http.GetFromJsonAsync<string[]>($"comment/count?periodid={state.ViewPeriodReal!.Id}&period=months&mediaid={state.Hit.MediaId}&topicid=&serviceid=0")
                };
            }
            catch (NetworkException e)
            {
                // The alert shows the NetworkException's ResponseStatusCode. C# requires this more
                // specific catch to come before the general one, so the catch below only sees
                // other exception types. Both catches fire the alert and then rethrow with throw,
                // which keeps the original stack trace.
                alert.Message = "Nätverksexception " + e.ResponseStatusCode;
                alert.Header = "Uppslag i basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            catch (Exception)
            {
                // Any other failure shows a fixed generic message rather than the exception text,
                // unlike the platform loaders below.
                alert.Message = "Något gick fel";
                alert.Header = "Uppslag i basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            return (tsTurnover, racking, infoData);
        }

        /// <summary>
        /// Finds the one service whose Name equals the title, where Single throws if none or
        /// several match. The service's GetData call is timed with wall-clock DateTime.Now.
        /// </summary>
        private async Task<(string, AuditResponse)> GetTitleAudits(string title)
        {
            var startTimestamp = DateTime.Now;
            var result = await state.Services.Single(a => a.Name == title).GetData();
            return (FormatWaitingTime(DateTime.Now - startTimestamp), result);
        }

        /// <summary>
        /// Loads the basic audit and then the contact audit through GetData, and returns them as
        /// (contact, basic), the reverse of the loading order. The basic KPIs from the database
        /// come from state, not from the request. Errors fire an alert with the exception message
        /// and are rethrown.
        /// </summary>
        public async Task<(TViewModel, TViewModel)> GetOverviewFromPlatformBasics<TViewModel>() where TViewModel : PlatformBasicsVM, new()
        {
            var cont = new TViewModel();
            var basic = new TViewModel();
            try
            {
                (basic.WaitingTime, var audit) = await GetData(ServicesManager.Basic);
                basic.KpisFromRequest = audit.KpisFromRequest;
                basic.KpisFromDb = state.PlatformKpisFromDb;
                basic.PartTables = audit.PartTables;

                (cont.WaitingTime, var auditCont) = await GetData(ServicesManager.PlatformContact);
                // Email and phone fall back to the linked person's values when the contact has
                // none. Label is set only when at least one of email or phone exists, taking the
                // task name or else the situation name. A contact with neither gets a null Label
                // even if it has a task.
                cont.PlatformContacts = auditCont.PlatformContactsFromRequest.Select(x => new ContactDetails
                {
                    City = x.City,
                    Email = x.Email ?? x.Person?.Email,
                    Label = (x.Email ?? x.Person?.Email) != null || (x.Phone ?? x.Person?.Phone) != null ? (x.Task?.Name ?? x.Situation?.Name) : null,
                    Phone = x.Phone ?? x.Person?.Phone,
                    PostalCode = x.PostalCode,
                    Text = x.Text
                }).ToList()!;
            }
            catch (NetworkException e)
            {
                alert.Message = "Nätverksexception " + e.ResponseStatusCode;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            catch (Exception e)
            {
                alert.Message = e.Message;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            return (cont, basic);
        }

        /// <summary>
        /// Calls the url prefix plus the service title, with a query string fetched fresh from
        /// url?id=3 on every call. The waiting time is not measured here; it comes from the
        /// server-reported Timer in seconds, so a Timer of 75 yields "1:15".
        /// </summary>
        private async Task<(string, AuditResponse)> GetData(string title)
        {
            using HttpResponseMessage httpResponse = await http.GetAsync(url + title + "?" + (await http.GetStringAsync("url?id=3")));
            httpResponse.EnsureSuccessStatusCode();
            var result = await httpResponse.Content.ReadFromJsonAsync<AuditResponse>();
            return (FormatWaitingTime(TimeSpan.FromSeconds(result.Timer)), result);
        }

        /// <summary>
        /// Builds the reach view for the first selected media. The REACH period drives the audit
        /// table, colours, header and reach KPIs, while the RM period drives the brand reach rows
        /// and the internet KPIs. A missing period leaves its parts as empty lists or placeholder
        /// text. SelectedPlatforms must not be empty, or indexing [0] throws before the try.
        /// </summary>
        public async Task<TViewModel> GetReach<TViewModel>() where TViewModel : BaseBasicsVM, new()
        {
            TViewModel result;
            int mediaId = state.SelectedPlatforms[0].MediaId;
            CurrentPeriod? reachPlatformPeriod = state.CurrentPeriods.SingleOrDefault(a => a.Code == "REACH");
            CurrentPeriod? rmBrandPeriod = state.CurrentPeriods.SingleOrDefault(a => a.Code == "RM");
            try
            {
                result = new TViewModel();

                if (reachPlatformPeriod != null)
                {
                    using HttpResponseMessage httpResponse = await http.GetAsync("report/reach?mediaid=" + mediaId + "&currentperiodid=" + reachPlatformPeriod.CurrentPeriodId);
                    httpResponse.EnsureSuccessStatusCode();
                    var response = await httpResponse.Content.ReadFromJsonAsync<ReachResponse>();
                    NetworkException? networkError = NetworkException.Create(response.Status);
                    if (networkError is not null) { throw networkError; }
                    result.AuditColumns = response.AuditColumnsReach.Select(x => new AuditTableColumn { Group = x.Group, Label = x.Label, Source = x.Source }).ToList();
                    result.AuditCells = response.AuditCellsReach.Select(x => new AuditTableCell { Text = x.Text }).ToList();
                    // Last throws when no row has a ReachPct. The key row found here is always
                    // coloured white below.
                    var keyRow = response.Data.Last(x => x.ReachPct != null);
                    // Rows without a CategoryId, and the key row, are white. Other rows get a hex
                    // string built with a leading "1" so that the round trip through
                    // Convert.ToInt64 and back keeps leading zeros; Substring(1) then drops the 1,
                    // and ToUpper fixes the lower-case output. For 150: (150−100)/5 = 10 gives
                    // "1"+"000A"+"00", so the colour is "#000A00". For 2: 2/5·255 = 102 and
                    // 255−102 = 153 give "1"+"0099"+"0066", so "#00990066".
                    result.CategoryIdColors = response.Data.Select(y => new CategoryIdColor { CategoryId = y.CategoryId, ChildCategoryId = y.ChildCategoryId, Color = (String.IsNullOrEmpty(y.CategoryId?.ToString()) || y == keyRow) ? "white" : "#" + Convert.ToString(Convert.ToInt64(y.Total_CategoryReachPct > 100 ? "1" + ((int)((y.Total_CategoryReachPct - 100) / 5)).ToString("X4") + "00" : "1" + (255 - (int)((y.Total_CategoryReachPct / 5f) * 255)).ToString("X4") + ((int)((y.Total_CategoryReachPct / 5f) * 255)).ToString("X4"), 16), 16).Substring(1).ToUpper() }).ToList();
                    result.MediaName = response.Header.MediaName;
                    result.Title = response.Title;
                    result.UploadTime = response.UploadTime;
                    result.Comments = response.Content.CommentsReach.Select(x => new InfoComment { Text = x.Text, Code = x.Code, TypeName = x.TypeName, ValidFrom = x.ValidFrom.ExtractTimestampToDate(), ValidTo = x.ValidTo.ExtractTimestampToDate() }).ToList();
                }
                else
                {
                    result.AuditColumns = new();
                    result.AuditCells = new();
                    result.CategoryIdColors = new();
                    result.MediaName = "";
                    result.Title = "Räckvidd för";
                    result.UploadTime = null;
                    result.Comments = new();
                }
                if (rmBrandPeriod != null)
                {
                    using HttpResponseMessage httpResponseRm = await http.GetAsync("report/audiencereach?mediaid=" + mediaId + "&currentperiodid=" + rmBrandPeriod.CurrentPeriodId);
                    httpResponseRm.EnsureSuccessStatusCode();
                    var responseRm = await httpResponseRm.Content.ReadFromJsonAsync<ReachBrandResponse>();
                    NetworkException? networkError = NetworkException.Create(responseRm.Status);
                    if (networkError is not null) { throw networkError; }
                    var brandReach = responseRm.Data;
                    result.ReachItems = brandReach.Select(x => new ReachTableRow { Source = x.SurveyName, Reach = x.Reach, ReachPercentage = x.ReachPct, PageViews = x.PageViews }).ToList();
                }
                else
                {
                    result.ReachItems = new();
                }
                // The REACH KPIs must be assigned, either as data or as an empty list, before the
                // RM block below, because that block appends to them with AddRange.
                if (reachPlatformPeriod != null)
                {
                    using HttpResponseMessage httpResponse1 = await http.GetAsync("report/reachkpi?mediaid=" + mediaId + "&currentperiodid=" + reachPlatformPeriod.CurrentPeriodId);
                    httpResponse1.EnsureSuccessStatusCode();
                    var response1 = await httpResponse1.Content.ReadFromJsonAsync<ReachKPIResponse>();
                    NetworkException? networkError1 = NetworkException.Create(response1.Status);
                    if (networkError1 is not null) { throw networkError1; }
                    // Keeps sources whose lower-cased name lacks "internet". A null Source gives
                    // null, which does not equal false, so those rows are dropped too. " (print)"
                    // is removed from labels.
                    result.KpisFromRequest = response1.Data.Where(x => x.Source?.ToLower().Contains("internet") == false).Select(x => new BrandReach { Value = x.Value, Label = x.Label?.Replace(" (print)", ""), Source = x.Source }).ToList();
                }
                else
                {
                    result.KpisFromRequest = new();
                }
                if (rmBrandPeriod != null)
                {
                    using HttpResponseMessage httpResponseRmkpi = await http.GetAsync("report/audiencereachkpi?mediaid=" + mediaId + "&currentperiodid=" + rmBrandPeriod.CurrentPeriodId);
                    httpResponseRmkpi.EnsureSuccessStatusCode();
                    var responseRmkpi = await httpResponseRmkpi.Content.ReadFromJsonAsync<ReachKPIResponse>();
                    NetworkException? networkError = NetworkException.Create(responseRmkpi.Status);
                    if (networkError is not null) { throw networkError; }
                    // Appends only sources containing "internet" or "kia", compared in lower case,
                    // and rewrites "(digitalt)" in labels. Rows with a null Source are skipped.
                    result.KpisFromRequest.AddRange(responseRmkpi.Data.Where(x => x.Source?.ToLower().Contains("internet") == true || x.Source?.ToLower().Contains("kia") == true).Select(x => new BrandReach { Value = x.Value, Label = x.Label?.Replace("(digitalt)", "(desktop+mobil)"), Source = x.Source }));
                }
                // A stable sort puts sources mentioning "konsument", "rs-distribution" or
                // "ts-upplaga" first, while all other rows keep their order.
                result.ReachItems = result.ReachItems.OrderBy(x => (x.Source?.ToLower().Contains("konsument") == true || x.Source?.ToLower().Contains("rs-distribution") == true || x.Source?.ToLower().Contains("ts-upplaga") == true) ? 0 : 1).ToList();
            }
            catch (NetworkException e)
            {
                alert.Message = "Nätverksexception " + e.ResponseStatusCode;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            catch (Exception e)
            {
                alert.Message = e.Message;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            return result;
        }
        /// <summary>
        /// Builds the interests view for the first selected media. The REACH period supplies
        /// categories, header and comments, and the RM period supplies the brand reach rows plus
        /// the interest and spending tables. Both branches of the first block create
        /// AdditionalData, which the second block needs when it sets its tables.
        /// </summary>
        public async Task<TViewModel> GetInterests<TViewModel>() where TViewModel : PlatformBasicsVM, new()
        {
            TViewModel result;
            int mediaId = state.SelectedPlatforms[0].MediaId;
            CurrentPeriod? reachPlatformPeriod = state.CurrentPeriods.SingleOrDefault(a => a.Code == "REACH");
            CurrentPeriod? rmBrandPeriod = state.CurrentPeriods.SingleOrDefault(a => a.Code == "RM");
            try
            {
                result = new TViewModel();


                result.Name = "Intressen";
                if (reachPlatformPeriod != null)
                {
                    using HttpResponseMessage httpResponseAudience = await http.GetAsync("report/reachcategory?mediaid=" + mediaId + "&currentperiodid=" + reachPlatformPeriod.CurrentPeriodId);
                    httpResponseAudience.EnsureSuccessStatusCode();
                    var responseAudience = await httpResponseAudience.Content.ReadFromJsonAsync<ReachCategoryResponse>();


                    NetworkException? networkError = NetworkException.Create(responseAudience.Status);
                    if (networkError is not null) { throw networkError; }
                    // Categories pass through cats, which fills child percentages and codes and
                    // merges ids, and are then sorted by name.
                    result.AdditionalData = new PassThroughData<List<Category>> { Data = cats(responseAudience).OrderBy(x => x.Name).ToList() };
                    result.UploadTime = responseAudience.UploadTime;
                    result.MediaName = responseAudience.MetaData.MediaName;
                    result.Title = responseAudience.Title;
                    result.Comments = responseAudience.Content.CommentsReach.Select(x => new InfoComment { Text = x.Text, Code = x.Code, TypeName = x.TypeName, ValidFrom = x.ValidFrom.ExtractTimestampToDate(), ValidTo = x.ValidTo.ExtractTimestampToDate() }).ToList();
                }
                else
                {
                    result.AdditionalData = new PassThroughData<List<Category>> { Data = new() };
                    result.UploadTime = null;
                    result.MediaName = "";
                    result.Title = "";
                    result.Comments = new();
                }
                if (rmBrandPeriod != null)
                {
                    using HttpResponseMessage httpResponseRm = await http.GetAsync("report/audiencesesame?mediaid=" + mediaId + "&currentperiodid=" + rmBrandPeriod.CurrentPeriodId);
                    httpResponseRm.EnsureSuccessStatusCode();
                    var responseRm = await httpResponseRm.Content.ReadFromJsonAsync<ReachBrandResponse>();
                    NetworkException? networkError = NetworkException.Create(responseRm.Status);
                    if (networkError is not null) { throw networkError; }
                    var brandReach = responseRm.Data;
                    result.ReachItems = brandReach.Select(x => new ReachTableRow { Source = x.SurveyName, Reach = x.Reach, ReachPercentage = x.ReachPct, PageViews = x.PageViews }).ToList();
                    // Rows are split by survey name into the interest table (names containing
                    // "Intressen") and the spending table (names containing "Spenderingar"), each
                    // sorted by name. A row with a null SurveyName makes Contains throw.
                    result.AdditionalData.InterestTable = responseRm.Data.Where(x => x.SurveyName.Contains("Intressen")).OrderBy(x => x.Name).Select(x => new InterestTableRow { Label = x.Name, Index = x.Index, Reach = x.Value }).ToList();
                    result.AdditionalData.SpendingTable = responseRm.Data.Where(x => x.SurveyName.Contains("Spenderingar")).OrderBy(x => x.Name).Select(x => new SpendingTableRow { Label = x.Name, Index = x.Index, Amount = x.Value }).ToList();
                }
                else
                {
                    result.ReachItems = new();
                    result.AdditionalData.InterestTable = new();
                    result.AdditionalData.SpendingTable = new();
                }
            }
            catch (NetworkException e)
            {
                alert.Message = "Nätverksexception " + e.ResponseStatusCode;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            catch (Exception e)
            {
                alert.Message = e.Message;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            return result;

            // Works in place on the response's own list, since output refers to the same List as
            // responseAudience.Data. Each category needs at least two child categories and
            // non-null percentage values; otherwise indexing or Value throws.
            IEnumerable<Category> cats(ReachCategoryResponse responseAudience)
            {
                List<Category> output = responseAudience.Data;
                // Categories are visited from highest to lowest Total_MediaReachPct. The lookup by
                // Id finds the category itself when ids are unique, and Single throws when two
                // categories share an id.
                var mostParents = responseAudience.Data
                    .OrderByDescending(x => x.Total_MediaReachPct);
                ForeachExtensions.ForEach(mostParents, (Category x) =>
                {
                    var children = output.Single(y => y.Id == x.Id).ChildCategories;
                    // Rounding is away from zero, so 12.5 becomes 13 and 12.4 becomes 12. Children
                    // 0 and 1 take the media and the category reach percentage.
                    children[0].Total_MediaReachPct = Math.Round(x.Reach_MediaReachPct!.Value, MidpointRounding.AwayFromZero);
                    children[1].Total_MediaReachPct = Math.Round(x.Reach_CategoryReachPct!.Value, MidpointRounding.AwayFromZero);
                    x.Codes = new List<string> { children[0].Code, children[1].Code };
                    // With a third child, its code goes between the other two, giving codes [c0,
                    // c2, c1] for now.
                    if (children.Count == 3)
                    {
                        children[2].Total_MediaReachPct = Math.Round(x.Equiv_MediaReachPct!.Value, MidpointRounding.AwayFromZero);
                        x.Codes.Insert(1, children[2].Code);
                    }
                });
                // Merges categories with the same set of codes: in each pair with different ids,
                // the inner one takes the outer one's id, so the id of whichever comes first in
                // the list wins. For A (id 1, codes x,y) before B (id 2, codes y,x), the pass with
                // A outer sets B's id to 1. The pass with B outer then finds equal ids and changes
                // nothing. Each outer category's Codes is also replaced by a sorted copy.
                foreach (Category category1 in output)
                {
                    foreach (Category category2 in output)
                    {
                        category1.Codes = category1.Codes.OrderBy(x => x).ToList();
                        if (category1.Codes.SequenceEqual(category2.Codes.OrderBy(x => x)) && category1.Id != category2.Id)
                        {
                            category2.Id = category1.Id;
                        }
                    }
                }
                return output;
            }
        }

        /// <summary>
        /// Shows only the minutes and seconds components, without padding. So 65 seconds gives
        /// "1:5", and hours are dropped: 1 hour 2 minutes 5 seconds gives "2:5".
        /// </summary>
        private static string FormatWaitingTime(TimeSpan value)
        {
            return value.Minutes + ":" + value.Seconds;
        }

        /// <summary>
        /// Uses the current culture's group separator, so 1234567 gives "1,234,567" under an
        /// English culture.
        /// </summary>
        private static string FormatNumber(int value) => string.Format("{0:#,0}", value);

        /// <summary>
        /// Formats only the first element in the same way and returns an empty string for an empty
        /// array.
        /// </summary>
        private static string FormatArrayAsNumber(int[] value) => value.Length > 0 ? string.Format("{0:#,0}", value[0]) : "";

        /// <summary>
        /// Loads weekly site traffic for the first selected media between TrafficStart and
        /// TrafficEnd. With no start date or no selected media, no request is made and empty chart
        /// and table data with the title "Sidtrafik" are returned; MediaName and Comments keep the
        /// view model's defaults.
        /// </summary>
        public async Task<TViewModel> GetTraffic<TViewModel>() where TViewModel : TrafficVM, new()
        {
            TViewModel result;
            try
            {
                result = new TViewModel();
                if (state.TrafficStart.HasValue && state.SelectedPlatforms.Count > 0)
                {
                    using HttpResponseMessage httpResponse = await http.GetAsync("report/Traffic?id=" + state.SelectedPlatforms[0].MediaId + "&beginningDate=" + state.TrafficStart?.ToString("yyyy-MM-dd") + "&endingDate=" + state.TrafficEnd?.ToString("yyyy-MM-dd"));
                    // The dates are sent as yyyy-MM-dd here. A null TrafficEnd leaves endingDate
                    // empty.
                    httpResponse.EnsureSuccessStatusCode();
                    var response = await httpResponse.Content.ReadFromJsonAsync<TrafficResponse>();
                    NetworkException? networkError = NetworkException.Create(response.Status);
                    if (networkError is not null) { throw networkError; }
                    // Only rows whose UnitName is exactly "total v." are charted or tabled. The
                    // query is deferred, so each use below filters response.Data again.
                    var traffic = response.Data.Where(x => x.UnitName == "total v.");

                    // Three series share the same dates: page views, unique browsers and visits.
                    // Each is ordered by year and then week, and each point is dated on the Monday
                    // of that week via FirstDateOfWeekISO8601. The list holds all page-view points
                    // first, then the unique points, then the visits.
                    var results = traffic.OrderBy(x => x.Year).ThenBy(x => x.Serial).Select(x => new CommonLineChartDatapoint<int> { Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Sidvisningar", Value = x.PageViews }).ToList();
                    results.AddRange(traffic.OrderBy(x => x.Year).ThenBy(x => x.Serial).Select(x => new CommonLineChartDatapoint<int> { Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Unika", Value = x.UniqueBrowsers }).ToList());
                    results.AddRange(traffic.OrderBy(x => x.Year).ThenBy(x => x.Serial).Select(x => new CommonLineChartDatapoint<int> { Date = FirstDateOfWeekISO8601(x.Year, x.Serial), LabelSource = "Besök", Value = x.Visits }).ToList());

                    result.HitData = results;
                    result.TableData = traffic.Select(x => x.ToChild<SiteTrafficItem, TrafficTableRow>()).ToList();
                    result.UploadTime = response.UploadTime;
                    result.MediaName = response.Header.MediaName;
                    result.Title = response.Title;
                    // All three formatters show the point's date in the current culture's short
                    // date format.
                    result.XValueFormatter = x => x.Date.ToShortDateString() ?? "";
                    result.ScatterTooltipFormatter = y => y.Date.ToShortDateString() ?? "";
                    result.TooltipFormatter = y => y.Date.ToShortDateString() ?? "";
                    result.Comments = response.Content.Comments.Select(x => new InfoComment { Text = x.Text, Code = x.Code, TypeName = x.TypeName, ValidFrom = x.ValidFrom.ExtractTimestampToDate(), ValidTo = x.ValidTo.ExtractTimestampToDate() }).ToList();
                }
                else
                {
                    result.HitData = new List<CommonLineChartDatapoint<int>>();
                    result.TableData = new List<TrafficTableRow>();
                    result.UploadTime = null;
                    result.Title = "Sidtrafik";
                }
            }
            catch (NetworkException e)
            {
                alert.Message = "Nätverksexception " + e.ResponseStatusCode;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            catch (Exception e)
            {
                alert.Message = e.Message;
                alert.Header = "Uppslag i yt-basfakta misslyckades";
                alert.IconType = SweetAlertIcon.Error;
                await alert.AlertService.FireAsync(alert);
                throw;
            }
            return result;
        }

        public async Task<BelnenoHeatmapResponse?> GetHitHeatmapData()
        {
            // ApplyState completes before the endpoint lookup and the request. The endpoint is the
            // first API endpoint whose Code equals ServicesManager.Key, and First throws when none
            // matches.
            await server.ApplyState();
            string endPoint = state.APIEndPoints.First(x => x.Code == ServicesManager.Key)!.EndPoint;
            using HttpResponseMessage response = await http.GetAsync($"heatmap/{endPoint}?{(await http.GetStringAsync("url?id=3"))}");
            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadFromJsonAsync<HeatmapResponse>();
            NetworkException? networkError = NetworkException.Create(result.Status);
            if (networkError is not null) { throw networkError; }
            Heatmap heatmap = result.Data;
            // Each earlier heatmap's Timestamp is read as Unix milliseconds and printed as a UTC
            // yyyy-MM-dd string. A null Timestamp makes Value throw.
            return new BelnenoHeatmapResponse { Heatmap = heatmap, PreviousHeatmaps = heatmap.PreviousHeatmaps.Select(x => new HeatmapNodeModel { Date = DateTimeOffset.FromUnixTimeMilliseconds(x.Timestamp.Value).ToString("yyyy-MM-dd"), ChangeInPlacement = x.ChangeInPlacement, ChangeInSearches = x.ChangeInSearches }).ToList() };
        }

        /// <summary>
        /// Loads the keyword hit table for the first selected media. The wall-clock waiting time
        /// runs from before the query-string fetch until after the body is read and its status
        /// checked. Amount is the sum of every row's Coverage, and the second tuple element is
        /// always null.
        /// </summary>
        public async Task<(HitViewModel, string[])> GetHitData()
        {
            var startTimestamp = DateTime.Now;
            HitViewModel viewModel = new();
            using HttpResponseMessage httpResponse = await http.GetAsync("report/KeywordHit?id=" + state.SelectedPlatforms[0].MediaId + "&" + await http.GetStringAsync("url?id=3"));
            httpResponse.EnsureSuccessStatusCode();
            var response = await httpResponse.Content.ReadFromJsonAsync<CoverageResponse>();
            NetworkException? networkError = NetworkException.Create(response.Status);
            if (networkError is not null) { throw networkError; }
            var waitingTime = DateTime.Now - startTimestamp;
            string[] infoData = null;
            var table = response.Data.Select(x => x.ToChild<CoverageItem, TsTableRow>()).ToList();
            viewModel = new HitViewModel
            {
                TableData = table,
                Amount = table.Sum(x => x.Coverage),
                WaitingTime = FormatWaitingTime(waitingTime),
                UploadDate = response.UploadTime
            };
            return (viewModel, infoData);
        }
    }
}
