/*
 * Shows weekly radio figures at /radio: year and week pickers, a button per entry of the inherited
 * filters collection, and a two-column table of station name plus the active view's figure.
 * OnInitializedAsync reads filter, year and week from the query string and calls GetRows, which
 * fetches rows from RadioService and copies them into sortedItems; when both year and week are
 * zero, it adopts the period of the first row. Changing the year or week refetches the rows and
 * rewrites the URL, while switching the view only rewrites the URL because each row already
 * carries every figure. Header clicks set orderByFunc and then call OrderByField, which toggles
 * between ascending and descending order through the shared activeOrder string.
 */
using System.Globalization;
using Belneno.Shared.Models.Radio.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Numerics;
using Microsoft.JSInterop;
using Belneno.Shared.Models;
using System.IO;

namespace Belneno.Web.Pages.Radio
{
    /// <summary>
    /// AllowAnonymous overrides Authorize, so the page is reachable without signing in. filters,
    /// GetFilterIdByName and GetFilterNameById come from the RadioComponent base class.
    /// </summary>
    [Authorize]
    [AllowAnonymous]
    [Route("/radio")]
    public class Radio : RadioComponent
    {

        /// <summary>
        /// Its List(year, week) call supplies every row the page shows.
        /// </summary>
        [Inject]
        IRadioService RadioService { get; set; }

        /// <summary>
        /// Used by DownloadFile to call a JavaScript function named download.
        /// </summary>
        [Inject]
        IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Supplies the query values read on initialization and performs the URL rewrites in
        /// updateFilterUrl.
        /// </summary>
        [Inject]
        NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Key selector for OrderByField. Every header click assigns it before calling
        /// OrderByField, so the selector and the field name passed must describe the same column.
        /// </summary>
        Func<StationTargetRowResult, Object> orderByFunc = item => item.StationName;

        /// <summary>
        /// Prebuilt markup for a green upward triangle and, on the next line, a red downward one.
        /// </summary>
        MarkupString iconUp = new MarkupString(@"<svg width=""14px"" height=""5px"" viewBox=""0 0 8 5""><polygon fill=""#7cca0c"" points=""5 0 10 5 0 5""></polygon></svg>");
        MarkupString iconDown = new MarkupString(@"<svg width=""14px"" height=""5px"" viewBox=""0 0 8 5""><polygon fill=""#cd0c17"" points=""0 0 10 0 5 5""></polygon></svg>");

        /// <summary>
        /// Null means loading: BuildRenderTree shows only the Loading component until GetRows
        /// assigns a result.
        /// </summary>
        PagedResult<StationTargetRowResult> results;
        /// <summary>
        /// The order actually displayed. It is rebuilt from results.Items on every fetch and every
        /// sort, so sorting never reorders results itself.
        /// </summary>
        List<StationTargetRowResult> sortedItems;

        /// <summary>
        /// Name of the current view. It must equal the Name of one entry in filters, or no figure
        /// column is drawn; a numeric filter in the query string replaces this default.
        /// </summary>
        string activeFilter = "Daglig rv %";
        /// <summary>
        /// An empty string means the service's own order, and only then are category dividers
        /// drawn. A plain field name means ascending order, and the field name plus DESC means
        /// descending.
        /// </summary>
        string activeOrder = "";
        CultureInfo ciCurr = CultureInfo.CurrentCulture;
        int currentWeekNum;


        /// <summary>
        /// Zero means not yet chosen: the heading is hidden while filterYear is 0, and GetRows
        /// replaces both values when both are 0.
        /// </summary>
        int filterYear;
        int filterWeek;




        /// <summary>
        /// Sequence numbers are fixed per source position so the diff can match frames between
        /// renders. When editing, keep each one constant and unique, including inside loops.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // GetRows clears results before awaiting the service, so this branch also shows the
            // spinner during a refetch, not only on first load.
            if (results == null) {
               __builder.OpenComponent<Belneno.Web.Shared.Loading>(0);
               __builder.AddAttribute(1, "IsLoading", true);
               __builder.CloseComponent();
               return;
            }
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "layout-section");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "section-filter mt-6");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "index-filters cols-7 d-flex");
            __builder.OpenElement(8, "select");
            __builder.AddAttribute(9, "id", "year-filter");
            __builder.AddAttribute(10, "name", "year");
            __builder.AddAttribute(11, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, HandleYearChange));
            __builder.OpenElement(12, "option");
            __builder.AddAttribute(13, "disabled", "disabled");
            __builder.AddAttribute(14, "value", "false");
            __builder.AddMarkupContent(15, "Välj år...");
            __builder.CloseElement();
            // One option per year from 2018 up to the current year on the server clock. A bool
            // value for selected makes Blazor emit the attribute only on the option matching
            // filterYear.
            for (var yearNum = 2018; yearNum <= DateTime.Now.Year; yearNum++) {
                __builder.OpenElement(16, "option");
                __builder.AddAttribute(17, "value", yearNum);
                __builder.AddAttribute(18, "selected", filterYear == yearNum);
                __builder.AddContent(19, yearNum);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n                ");
            __builder.OpenElement(21, "select");
            __builder.AddAttribute(22, "id", "tools");
            __builder.AddAttribute(23, "name", "week");
            __builder.AddAttribute(24, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, HandleWeekChange));
            __builder.OpenElement(25, "option");
            __builder.AddAttribute(26, "disabled", "disabled");
            __builder.AddAttribute(27, "value", "false");
            __builder.AddMarkupContent(28, "Välj vecka...");
            __builder.CloseElement();
            int weekNum;
            // Always offers weeks 1 to 53, whether or not the chosen year has a week 53.
            for (weekNum = 1; weekNum <= 53; weekNum++) {
                __builder.OpenElement(29, "option");
                __builder.AddAttribute(30, "value", weekNum);
                __builder.AddAttribute(31, "selected", filterWeek == weekNum);
                __builder.AddContent(32, "Vecka ");
                __builder.AddContent(33, weekNum);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(34, "\r\n                ");
            // The reset button is static markup, rendered disabled and with no handler.
            __builder.AddMarkupContent(35, "<button class=\"text-btn\" disabled=\"disabled\" aria-pressed=\"false\">Återställ</button>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(36, "\r\n    ");
            __builder.OpenElement(37, "div");
            __builder.AddAttribute(38, "class", "layout-section");
            // The heading shows year, week and view once a year is known. Week can still read 0
            // when only a year came from the query string.
            if (filterYear != 0)
            {
                __builder.OpenElement(39, "h1");
                __builder.AddAttribute(40, "class", "ml-4");
                __builder.AddContent(41, filterYear);
                __builder.AddContent(42, " vecka ");
                __builder.AddContent(43, filterWeek);
                __builder.AddContent(44, " - ");
                __builder.AddContent(45, activeFilter);
                __builder.CloseElement();
            }
            __builder.OpenElement(46, "div");
            __builder.AddAttribute(47, "class", "card--large card-light mt-2 mr-3 mb-5 ml-3");
            __builder.OpenElement(48, "div");
            __builder.AddAttribute(49, "class", "card--large-header sticky d-flex justify-content-between mb-3");
            __builder.OpenElement(50, "div");
            __builder.AddAttribute(51, "class", "section--header-left d-flex align-items-end");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "view-group-ungroup");
            __builder.AddMarkupContent(54, "<span class=\"info-text\">Vy:</span>");
            // Each button receives the active name so it can mark itself selected, and reports
            // clicks through setActiveFilter.
            foreach (var filter in filters)
            {
                __builder.OpenComponent<RadioFilterButton>(55);
                __builder.AddAttribute(56, "Value", filter.Name);
                __builder.AddAttribute(57, "activeFilter", activeFilter);
                __builder.AddAttribute(58, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, setActiveFilter));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(59, "\r\n                ");
            __builder.OpenElement(60, "div");
            __builder.AddAttribute(61, "class", "section--header-right d-flex align-items-center");
            __builder.OpenComponent<Belneno.Web.Shared.Info>(62);
            __builder.AddAttribute(63, "Class", "mr-3");
            // Tooltip text for the Info component, given as a nested render fragment with its own
            // builder.
            __builder.AddAttribute(64, "TextTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(65, "<h2>LYSSNARSIFFROR RADIO</h2>\r\n                            ");
                __builder2.AddMarkupContent(66, "<p>Radio mäts från augusti 2020 i en panel på 1550 dagligen rapporterande individer. Panellisterna bär en liten teknisk mätare som registrerar radioljud - vilken station som spelas, vid vilken tidpunkt och hur länge. Mätaren med namnet RateOnAir(c) är en liten manick stor som en stegräknare med vikten 58 gram. Förutom att registrera radioljud kartlägger mätaren även om den är i rörelse och bärs korrekt samt om den är i hemmet, utanför hemmet eller i bilen. På denna webbplats redovisar vi varje helgfri måndag officiella lyssnartal för föregående vecka. De företag som abonnerar på radiodata får daglig leverans av lyssnarsiffror på minutnivå för analys i särskilda programvaror.</p>\r\n                            ");
                __builder2.AddMarkupContent(67, "<strong>DEFINITIONER:</strong>\r\n                            ");
                __builder2.AddMarkupContent(68, "<h3>DAGLIG RÄCKVIDD (TUSENTAL OCH PROCENT)</h3>\r\n                            ");
                __builder2.AddMarkupContent(69, "<p>Daglig räckvidd anger andelen lyssnare som en genomsnittlig dag har lyssnat på en radiokanal. Måttet anges i procent och tusental av befolkningen.</p>\r\n                            ");
                __builder2.AddMarkupContent(70, "<h3>LYSSNARTID LYSSNARE (I MINUTER)</h3>\r\n                            ");
                __builder2.AddMarkupContent(71, "<p>Lyssnartiden (lyssnare) anger den genomsnittliga dagliga lyssnartid en specifik radiokanals lyssnare lägger på denna radiokanal. Måttet anges i minuter.</p>\r\n                            ");
                __builder2.AddMarkupContent(72, "<h3>LYSSNARTID ALLA (I MINUTER)</h3>\r\n                            ");
                __builder2.AddMarkupContent(73, "<p>Lyssnartiden (alla) anger den genomsnittliga dagliga lyssnartiden för den svenska befolkningen. Måttet anges i minuter.</p>\r\n                            ");
                __builder2.AddMarkupContent(74, "<h3>VECKORÄCKVIDD (I PROCENT)</h3>\r\n                            ");
                __builder2.AddMarkupContent(75, "<p>Veckoräckvidd anger andelen lyssnare som en genomsnittlig vecka har lyssnat på en radiokanal. Måttet anges i procent av befolkningen.</p>\r\n                            ");
                __builder2.AddMarkupContent(76, "<h3>MARKNADSANDEL (I PROCENT)</h3>\r\n                            ");
                __builder2.AddMarkupContent(77, "<p>Marknadsandel anger en radiokanals andel av den totala lyssnartiden. Måttet anges i procent.</p>\r\n                            ");
                __builder2.AddMarkupContent(78, "<h3>MARKNADSANDEL KR (I PROCENT)</h3>\r\n                            ");
                __builder2.AddMarkupContent(79, "<p>Marknadsandel (Kommersiell Radio) anger en kommersiell lokalradiokanals andel av den totala lyssnartid som läggs på kommersiell lokalradio (KR). Måttet anges i procent.</p>");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(80, "\r\n            ");
            __builder.OpenElement(81, "div");
            __builder.AddAttribute(82, "class", "card--large-content layout-table");
            __builder.OpenElement(83, "table");
            __builder.AddAttribute(84, "role", "table");
            __builder.OpenElement(85, "thead");
            __builder.AddAttribute(86, "role", "rowgroup");
            __builder.AddMarkupContent(87, "<tr role=\"row\"><th role=\"columnheader\"></th>\r\n                            <th role=\"columnheader\"></th>\r\n                            <th role=\"columnheader\" colspan=\"3\" scope=\"colgroup\" class=\"text-right\"><span class=\"source\"></span></th></tr>\r\n                        ");
            __builder.OpenElement(88, "tr");
            __builder.AddAttribute(89, "role", "row");
            __builder.AddAttribute(90, "class", "sticky-head");
            __builder.OpenElement(91, "th");
            __builder.AddAttribute(92, "role", "columnheader");
            __builder.OpenElement(93, "a");
            __builder.AddAttribute(94, "href", "");
            // Resets the sort key to the station name before toggling. Because OrderByField
            // compares against activeOrder, a second click on this header gives descending order.
            __builder.AddAttribute(95, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                      () => {
                                            orderByFunc = item => item.StationName;
                                            OrderByField("StationName");
                                        }
            ));
            // Cancels the empty href's navigation so the click only re-sorts.
            global::Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 96, "onclick", true);
            __builder.OpenElement(97, "div");
            __builder.AddAttribute(98, "class", "col-head d-flex align-items-center");
            __builder.AddMarkupContent(99, "<span>Station</span>");
            // The arrow marks the current direction for this column; no arrow appears while
            // activeOrder is empty or another column is sorted.
            if (activeOrder == "StationName") {
                __builder.AddMarkupContent(100, "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#162D35\" points=\"5 0 10 5 0 5\"></polygon></svg>");
            }
            else if (activeOrder == "StationNameDESC") {
                __builder.AddMarkupContent(101, "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#162D35\" points=\"0 0 10 0 5 5\"></polygon></svg>");
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // Only the active view gets a header cell, so the table always has exactly two
            // columns.
            foreach (var data in filters) {
                if (activeFilter == data.Name) {
                    __builder.OpenElement(102, "th");
                    __builder.AddAttribute(103, "role", "columnheader");
                    __builder.OpenElement(104, "a");
                    __builder.AddAttribute(105, "href", "");
                    __builder.AddAttribute(106, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                              () => {
                                                    // Each loop iteration has its own foreach variable,
                                                    // so the lambda captures the filter whose header was
                                                    // clicked.
                                                    orderByFunc = data.RadioFilterSettings.OrderByFunc1;
                                                    OrderByField(data.RadioFilterSettings.FieldName1);
                                                }
                    ));
                    global::Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 107, "onclick", true);
                    __builder.AddAttribute(108, "class", "col-head d-flex align-items-center justify-content-end text-right");
                    __builder.OpenElement(109, "span");
                    __builder.AddContent(110, data.Name);
                    __builder.CloseElement();
                    if (activeOrder == data.RadioFilterSettings.FieldName1) {
                        __builder.AddMarkupContent(111, "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#162D35\" points=\"5 0 10 5 0 5\"></polygon></svg>");
                    }
                    else if (activeOrder == data.RadioFilterSettings.FieldName1 + "DESC") {
                        __builder.AddMarkupContent(112, "<svg width=\"14px\" height=\"5px\" viewBox=\"0 0 8 5\"><polygon fill=\"#162D35\" points=\"0 0 10 0 5 5\"></polygon></svg>");
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(113, "\r\n                    ");
            __builder.OpenElement(114, "tbody");
            __builder.AddAttribute(115, "role", "rowgroup");
            // The count check uses results.Items while the loop walks sortedItems. Both hold the
            // same rows, because sortedItems is always built from results.Items.
            if (results.Items != null && results.Items.Count() > 0) {
                for (int i = 0; i < sortedItems.Count; i++) {
                    var item = sortedItems[i];
                    var catDivider = false;
                    // In this view only the single station with this fixed id is listed.
                    if (activeFilter == "Lyssnartid Alla" && item.StationId != Guid.Parse("9629124e-3139-4b8a-aaa3-b75e6cd2e924")) {
                        continue;
                    }

                    // This view lists commercial stations only.
                    if (activeFilter == "Marknadsandel KR" && !item.Commercial) {
                        continue;
                    }

                    // The divider compares with the previous entry of sortedItems, even when that
                    // entry was skipped by the view checks above. It appears only in the service's
                    // order, where rows of the same StationType sit together.
                    if (i > 0) {
                        if (activeOrder == "" && sortedItems[i - 1].StationType != item.StationType) {
                            catDivider = true;
                        }
                    }

                    __builder.OpenElement(116, "tr");
                    __builder.AddAttribute(117, "role", "row");
                    __builder.AddAttribute(118, "class", catDivider ? "table-divider" : "");
                    __builder.OpenElement(119, "td");
                    __builder.AddAttribute(120, "role", "cell");
                    __builder.OpenElement(121, "a");
                    // The station link carries the view id and the year but not the week.
                    __builder.AddAttribute(122, "href", "radio/" + item.StationId + "/" + GetFilterIdByName(activeFilter) + "?year=" + filterYear.ToString());
                    __builder.AddAttribute(123, "class", "d-flex align-items-center");
                    __builder.AddContent(124, item.StationName);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    foreach(var data in filters) {
                        // Both named properties are read for every filter on every row, even
                        // though only the active view is shown. Each FieldName1 and FieldName2
                        // must name a public property of StationTargetRowResult, otherwise
                        // GetProperty returns null and rendering throws. A null property value
                        // converts to 0.
                        object firstValue = item.GetType().GetProperty(data.RadioFilterSettings.FieldName1).GetValue(item, null);
                        object secondValue = item.GetType().GetProperty(data.RadioFilterSettings.FieldName2).GetValue(item, null);
                        decimal firstValueDecimal = Convert.ToDecimal(firstValue);
                        decimal secondValueDecimal = Convert.ToDecimal(secondValue);

                        if (activeFilter == data.Name) {
                            __builder.OpenElement(125, "td");
                            __builder.AddAttribute(126, "role", "cell");
                            __builder.AddAttribute(127, "class", "text-right");
                            __builder.OpenElement(128, "span");
                            __builder.AddAttribute(129, "class", "d-flex align-items-center justify-content-end");
                            // NeedFormat marks fractions shown as percentages. In a comma-decimal
                            // culture, 0.25 gives 25,0, which loses its ,0 and shows as 25 %,
                            // while 0.253 shows as 25,3 %.
                            if (data.RadioFilterSettings.NeedFormat) {
                                __builder.OpenElement(130, "span");
                                __builder.AddContent(131, (firstValueDecimal * 100).ToString("N1").Replace(",0", ""));
                                __builder.AddContent(132, " %");
                                __builder.CloseElement();
                            }
                            else {
                                __builder.OpenElement(133, "span");
                                // Whole numbers are rounded with the current culture's group
                                // separator, so 1234.6 shows as 1 235 in a space-grouping culture.
                                __builder.AddContent(134, firstValueDecimal.ToString("N0"));
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                    }
                    __builder.CloseElement();
                }
            }
            else {
                // Shown when the service returned no rows for the chosen period.
                __builder.AddMarkupContent(135, "<tr><td colspan=\"15\" style=\"padding: 80px 20px; text-align: center;\">No data.</td></tr>");
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(136, "\r\n    ");
            __builder.AddMarkupContent(137, "<div class=\"layout-section\"><div class=\"pod--news-info\"><div class=\"pod--news-more mt-4\"><span class=\"source mt-2 mb-3\">Mer info</span>\r\n                <div class=\"flex\"><a href=\"/radio-about\" class=\"text-btn mr-2\">Om radiolyssningar</a>\r\n                    <a href=\"/radio-definitions\" class=\"text-btn mr-2\">Definitioner</a></div></div></div></div>\r\n    ");
            __builder.AddMarkupContent(138, "<div class=\"layout-section\"><div class=\"pod-suppliers d-flex\"><div class=\"pod-distributors\"><span class=\"source\">Radiobolag</span>\r\n                <ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/sverigesradio-large.png\" alt=\"Sveriges Radio logotyp\"></li>\r\n                    <li class=\"d-flex justify-content-center\"><img src=\"img/brandpod/bauer-media-89.png\" alt=\"Bauer media logotyp\"></li>\r\n                    <li><img src=\"img/brandpod/viaplay-group.png\" alt=\"Viaplay group logotyp\"></li></ul></div>\r\n            <div class=\"pod-partners\"><span class=\"source\">Partners</span>\r\n                <ul class=\"d-flex flex-wrap\"><li><img src=\"img/brandpod/kantar-media.png\" alt=\"Kantar media logotyp\"></li></ul></div></div></div>");
        }

        /// <summary>
        /// Fetches one period, replaces both row collections and resets activeOrder to empty, so
        /// any previous sort is dropped and the next header click starts ascending. Items must not
        /// be null, and when both arguments are zero it needs at least one row, or Items[0] throws.
        /// </summary>
        async Task GetRows(int year, int week) {

            // When rows are already shown, clearing results makes the render triggered at the
            // following await show the loading indicator.
            if (results != null && results.Items != null) {
                results = null;
            }

            results = await RadioService.List(year, week);

            sortedItems = results.Items.ToList();
            activeOrder = "";

            // With no period requested, the page takes the period of the first returned row, so
            // the pickers and the heading match what is displayed. If only one of the two values
            // is zero, nothing is adopted.
            if (year == 0 && week == 0) {
                filterYear = results.Items[0].Year;
                filterWeek = results.Items[0].Week;
            }
        }

        /// <summary>
        /// Sends the file to the browser as a JSON object with base64 content, filename and
        /// contentType. A global download function must exist in the page's scripts for the call to
        /// succeed.
        /// </summary>
        protected async Task DownloadFile(FileResult file)
        {
            await JSRuntime.InvokeVoidAsync(
                "download",
                new {
                    content = Convert.ToBase64String(file.FileContents),
                    filename = file.FileDownloadName,
                    contentType = file.ContentType
                }
            );
        }

        /// <summary>
        /// Toggles on repeated clicks of the same column. The first click on StationName sorts
        /// ascending and stores StationName, the second sorts descending and stores
        /// StationNameDESC, and the third no longer matches, so it sorts ascending again. Keys are
        /// compared as objects, so each column's values must share one comparable type.
        /// </summary>
        private void OrderByField(string fieldName) {
            if (activeOrder == fieldName) {
                sortedItems = results.Items.OrderByDescending(orderByFunc).ToList();
                activeOrder = fieldName + "DESC";
            } else {
                sortedItems = results.Items.OrderBy(orderByFunc).ToList();
                activeOrder = fieldName;
            }
        }

        /// <summary>
        /// Any of the three query values may be missing, and the defaults then stay. A present but
        /// non-numeric value makes int.Parse throw and stops initialization.
        /// </summary>
        protected override async Task OnInitializedAsync() {

            string filter = NavigationManager.QueryString("filter");
            string queryYear = NavigationManager.QueryString("year");
            string queryWeek = NavigationManager.QueryString("week");

            if (!string.IsNullOrEmpty(filter)) {
                // Maps the numeric id from the URL back to a view name through the base class
                // lookup.
                int filterId = int.Parse(filter);
                activeFilter = GetFilterNameById(filterId);
            }

            if (!string.IsNullOrEmpty(queryYear)) {
                int yearQ = int.Parse(queryYear);
                filterYear = yearQ;
            }

            if (!string.IsNullOrEmpty(queryWeek)) {
                int weekQ = int.Parse(queryWeek);
                filterWeek = weekQ;
            }

            // Runs even when no period was given. GetRows then sends zeros to the service and
            // adopts the returned period.
            await GetRows(filterYear, filterWeek);
        }

        /// <summary>
        /// Writes the view id, year and week into the URL without a full reload. The page component
        /// stays in place, so the URL records the current state for reloading or sharing.
        /// </summary>
        private void updateFilterUrl() {
            NavigationManager.NavigateTo("/radio?filter=" + GetFilterIdByName(activeFilter) + "&year=" + filterYear + "&week=" + filterWeek, false);
        }

        /// <summary>
        /// The row fetch finishes before the URL update, and the week already chosen is kept with
        /// the new year.
        /// </summary>
        private async Task HandleYearChange(ChangeEventArgs e) {
            string selectedValue = e.Value.ToString();
            filterYear = int.Parse(selectedValue);
            await GetRows(filterYear, filterWeek);

            updateFilterUrl();
        }

        /// <summary>
        /// Same flow as the year change, keeping the chosen year.
        /// </summary>
        private async Task HandleWeekChange(ChangeEventArgs e) {
            string selectedValue = e.Value.ToString();
            filterWeek = int.Parse(selectedValue);
            await GetRows(filterYear, filterWeek);

            updateFilterUrl();
        }

        /// <summary>
        /// No refetch is needed: every row already holds the figures for all views, and the next
        /// render picks the column by activeFilter.
        /// </summary>
        private async Task setActiveFilter(string filter) {
            activeFilter = filter;
            updateFilterUrl();
        }
    }
}
