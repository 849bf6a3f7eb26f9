/*
 * Renders an authorized traffic-statistics page for a desktop, mobile or mobile-app medium by
 * hand-building its render tree instead of using Razor markup. On first load it builds a request
 * from the route, fetches a TrafficVM through ICommonService and shows only a loading card until
 * that finishes. The loaded model then feeds an info partial, a charts partial and a statistics
 * card, whose header offers a year select and a unit select above the traffic table. Picking a
 * year fetches the model again from the service, while picking a unit only changes the model in
 * place.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace Belneno.Web.Pages.Digital
{
    /// <summary>
    /// The three routes differ only in the literal medium segment, and all of them bind the same
    /// three route values.
    /// </summary>
    [Authorize]
    [Layout(typeof(OverviewLayout))]
    [Route("/{BasePlatform}/{BaseName}/desktop/{MediaName}/traffic" + "")]
    [Route("/{BasePlatform}/{BaseName}/mobile/{MediaName}/traffic" + "")]
    [Route("/{BasePlatform}/{BaseName}/mobile-app/{MediaName}/traffic" + "")]
    public class Traffic : PageComponent
    {
        /// <summary>
        /// Tooltip shared by the three delta-percentage columns in RenderTableHeads.
        /// </summary>
        private const string DeltaTooltip = "Förändring, aktuell period jämfört med föregående period";

        /// <summary>
        /// True only while SelectYear is reloading; it drives the small spinner in the statistics
        /// header, not the full-page loading card.
        /// </summary>
        private bool isTableLoading;

        [Inject] public ICommonService CommonService { get; set; } = default!;


        /// <summary>
        /// Route value filled by the router from the first URL segment.
        /// </summary>
        [Parameter] public string BasePlatform { get; set; } = default!;

        [Parameter] public string BaseName { get; set; } = default!;

        [Parameter] public string MediaName { get; set; } = default!;

        /// <summary>
        /// Starts true so the first render shows only the loading card; OnInitializedAsync clears
        /// it once the first load has returned or failed.
        /// </summary>
        private bool isLoading = true;
        private TrafficVM model = new();

        /// <summary>
        /// Built once during initialization and reused for every later year reload, so those
        /// reloads change only the year argument.
        /// </summary>
        private OverviewBodyRequest bodyRequest = new();

        protected override async Task OnInitializedAsync()
        {
            // The request must exist before LoadData runs, because LoadData sends whatever
            // bodyRequest currently holds.
            bodyRequest = CreatePageBodyRequest();
            await LoadData();
            isLoading = false;
        }

        /// <summary>
        /// A null year is passed through to the service unchanged, which is what the first load
        /// does.
        /// </summary>
        protected async Task LoadData(string? year = null)
        {
            try
            {
                // The whole model is replaced, so table settings such as ActiveUnit come back from
                // the service on each call.
                model = await CommonService.GetTrafficBody<TrafficVM>(bodyRequest, year);
            }
            catch (Exception e)
            {
                // On failure the error goes to the layout and the previous model stays in place;
                // after a failed first load that is the empty TrafficVM from the field
                // initializer.
                await Layout.AddErrorMessage(e);
            }
        }

        /// <summary>
        /// The year select's change handler. Blazor renders once when the handler first awaits,
        /// which shows the header spinner, and renders again when the handler completes.
        /// </summary>
        private async Task SelectYear(ChangeEventArgs e)
        {
            isTableLoading = true;
            // The option values come from the integer Years list, so this string holds one of
            // those years.
            string year = e.Value.ToString();
            await LoadData(year);
            isTableLoading = false;
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// renumbering or reusing one within the same builder would break that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The early return keeps the rest of the tree from reading the model before the first
            // load has completed.
            if (isLoading)
            {
                builder.OpenComponent<Card>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(loadingBuilder =>
                {
                    loadingBuilder.OpenComponent<Loading>(2);
                    loadingBuilder.AddAttribute(3, "IsLoading", isLoading);
                    loadingBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "overview-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "layout-section mt-5");

            builder.OpenComponent<InfoCommentPartial>(8);
            builder.AddAttribute(9, "Model", model.InformationPartial);
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\n\n");

            // The charts partial receives the whole model rather than one sub-model.
            builder.OpenComponent<TrafficChartsPartial>(11);
            builder.AddAttribute(12, "Model", model);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n\n");

            // The card's body comes from RenderStatisticsCard, which renders through its own
            // builder.
            builder.OpenComponent<Card>(14);
            builder.AddAttribute(15, "Size", Size.Large);
            builder.AddAttribute(16, "Background", Background.Light);
            builder.AddAttribute(17, "Class", "mt-3 mr-3 mb-5 ml-3");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)RenderStatisticsCard);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The outer numbers jump from 21 to 57 because the header fragment uses 22 to 56 in
        /// between.
        /// </summary>
        private void RenderStatisticsCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(19);
            builder.AddAttribute(20, "Class", "mb-3 d-flex justify-content-between");
            builder.AddAttribute(21, "ChildContent", (RenderFragment)RenderStatisticsHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(57, "\n");

            builder.OpenComponent<CardBody>(58);
            builder.AddAttribute(59, "Class", "layout-table");
            builder.AddAttribute(60, "ChildContent", (RenderFragment)RenderTrafficTable);
            builder.CloseComponent();
        }

        /// <summary>
        /// Left side shows the title and the reload spinner; right side holds the two selects and
        /// the info popup.
        /// </summary>
        private void RenderStatisticsHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "header--left d-flex");
            builder.AddMarkupContent(24, "\nSTATISTIK\n");
            builder.OpenComponent<Loading>(25);
            builder.AddAttribute(26, "IsLoading", isTableLoading);
            builder.AddAttribute(27, "Class", "ml-3");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "header--right");

            builder.OpenElement(31, "select");
            builder.AddAttribute(32, "value", model.TrafficTable.ActiveYear);
            // Changing the year goes through SelectYear and therefore through a service call.
            builder.AddAttribute(33, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectYear));
            // Loop receives the Years list and a template that renders one option per year.
            builder.OpenComponent<Loop<int>>(34);
            builder.AddAttribute(35, "Items", model.TrafficTable.Years);
            builder.AddAttribute(36, "ChildContent", (RenderFragment<int>)(year => optionBuilder =>
            {
                optionBuilder.OpenElement(37, "option");
                optionBuilder.AddAttribute(38, "value", year);
                optionBuilder.AddContent(39, year);
                optionBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(40, "\n");

            // Unlike the year select, this one is two-way bound: the current unit is formatted
            // into value and written back on change.
            builder.OpenElement(41, "select");
            builder.AddAttribute(42, "value", BindConverter.FormatValue(model.TrafficTable.ActiveUnit));
            // The binder only assigns ActiveUnit; no service call follows, and the table reads the
            // model again on the next render.
            builder.AddAttribute(43, "onchange", EventCallback.Factory.CreateBinder(this, value => model.TrafficTable.ActiveUnit = value, model.TrafficTable.ActiveUnit));
            // Tells the renderer that the change event updates the value attribute, which lets the
            // bound value and the browser value stay in step.
            builder.SetUpdatesAttributeName("value");
            builder.OpenComponent<Loop<string>>(44);
            builder.AddAttribute(45, "Items", model.TrafficTable.UnitNames);
            builder.AddAttribute(46, "ChildContent", (RenderFragment<string>)(unit => optionBuilder =>
            {
                optionBuilder.OpenElement(47, "option");
                optionBuilder.AddAttribute(48, "value", unit);
                optionBuilder.AddContent(49, unit);
                optionBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\n");

            // Static explanatory text for the info popup; only markup is added, with no model
            // data.
            builder.OpenComponent<Info>(51);
            builder.AddAttribute(52, "TextTemplate", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddMarkupContent(53, "<h2>Sidvisningar</h2>\n");
                textBuilder.AddMarkupContent(54, "<p>\nAntal sidvisningar per vecka för den aktuella mätperioden. En sidvisning uppstår då besökaren genom aktiv handling väljer att besöka en sida.<br>\nSajter med Media Audit-sigill är reviderade. Övrig statistik kommer från KIA-index.\n</p>\n\n");
                textBuilder.AddMarkupContent(55, "<h2>Besök</h2>\n");
                textBuilder.AddMarkupContent(56, "<p>\nAntal sessioner som de unika webbläsarna gör under mätperioden. En session börjar med första sidvisningen och avslutas när ingen sidvisning gjorts inom 30 minuter. Sajter med Media Audit-sigill är reviderade. Övrig statistik kommer från KIA-index.\n</p>");
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// The table takes FilteredRows from the model and is hidden whenever AnyFilteredRows is
        /// false.
        /// </summary>
        private void RenderTrafficTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Table<TrafficTableRow>>(61);
            builder.AddAttribute(62, "Items", model.TrafficTable.FilteredRows);
            builder.AddAttribute(63, "Hidden", !model.TrafficTable.AnyFilteredRows);
            builder.AddAttribute(64, "HeadContent", (RenderFragment)RenderTableHeads);
            // Sequence 116 sits after the header range 65 to 112, and each row is built by
            // RenderTableRow.
            builder.AddAttribute(116, "RowTemplate", (RenderFragment<TrafficTableRow>)(row => rowBuilder => RenderTableRow(rowBuilder, row)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The eleven headers must stay in the same order as the eleven cells in RenderTableRow.
        /// Field values are property names passed as strings, so the compiler will not catch a
        /// renamed TrafficTableRow property.
        /// </summary>
        private static void RenderTableHeads(RenderTreeBuilder builder)
        {
            AddTableHead(builder, 65, "År", "Year");
            builder.AddMarkupContent(68, "\n");
            AddTableHead(builder, 69, "Period", "UnitName");
            builder.AddMarkupContent(72, "\n");
            AddTableHead(builder, 73, "Vecka", "Serial");
            builder.AddMarkupContent(76, "\n");
            AddTableHead(builder, 77, "Sidvisningar", "PageViews",
                "Antal sidvisningar per vecka för den aktuella mätperioden. En sidvisning uppstår då besökaren genom aktiv handling väljer att besöka en sida.");
            builder.AddMarkupContent(81, "\n");
            // The gaps between starting numbers (65, 69, 73, ...) leave room for the markup
            // separators placed between headers.
            AddTableHead(builder, 82, "Δ %", "PageViewsDeltaPercentage", DeltaTooltip);
            builder.AddMarkupContent(86, "\n");
            AddTableHead(builder, 87, "Unika webbläsare", "UniqueBrowsers",
                "Ett genomsnitt av totalt antal unika webbläsare (t.ex. Internet Explorer, Safari) per vecka för den aktuella mätperioden");
            builder.AddMarkupContent(91, "\n");
            AddTableHead(builder, 92, "Δ %", "UniqueBrowsersDeltaPercentage", DeltaTooltip);
            builder.AddMarkupContent(96, "\n");
            AddTableHead(builder, 97, "Besökare", "Visits",
                "Antal sessioner som de unika webbläsarna gör under mätperioden. En session börjar med första sidvisningen och avslutas när ingen sidvisning gjorts inom 30 minuter.");
            builder.AddMarkupContent(101, "\n");
            AddTableHead(builder, 102, "Δ %", "VisitsDeltaPercentage", DeltaTooltip);
            builder.AddMarkupContent(106, "\n");
            AddTableHead(builder, 107, "B/U", "VisitsPerUnique",
                "Frekvensmått - Antal besök dividerat med antal Unika webbläsare under mätperioden");
            builder.AddMarkupContent(111, "\n");
            AddTableHead(builder, 112, "S/B", "PageViewsPerVisit",
                "Aktivitetsmått - Antal sidvisningar dividerat med antal besök under mätperioden");
        }

        /// <summary>
        /// A null tooltip leaves the Tooltip attribute out rather than setting it to null.
        /// </summary>
        private static void AddTableHead(RenderTreeBuilder builder, int sequence, string title, string field, string? tooltip = null)
        {
            // The region gives the header its own sequence space, so the inner 0 to 3 do not clash
            // with the caller's numbers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableHead<TrafficTableRow>>(0);
            builder.AddAttribute(1, "Title", title);
            builder.AddAttribute(2, "Field", field);
            // Adding an attribute only some of the time at a fixed sequence still diffs correctly,
            // because the sequence stays the same whenever the attribute is present.
            if (tooltip != null)
            {
                builder.AddAttribute(3, "Tooltip", tooltip);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Cells show the Formatted* values, while the headers name the raw properties, such as
        /// PageViews.
        /// </summary>
        private static void RenderTableRow(RenderTreeBuilder builder, TrafficTableRow item)
        {
            AddTableData(builder, 117, item.Year);
            builder.AddMarkupContent(120, "\n");
            AddTableData(builder, 121, item.UnitName);
            builder.AddMarkupContent(124, "\n");
            AddTableData(builder, 125, item.Serial);
            builder.AddMarkupContent(128, "\n");
            AddTableData(builder, 129, item.FormattedPageViews);
            builder.AddMarkupContent(132, "\n");
            AddTableData(builder, 133, item.FormattedPageViewsDeltaPercentage);
            builder.AddMarkupContent(136, "\n");
            AddTableData(builder, 137, item.FormattedUniqueBrowsers);
            builder.AddMarkupContent(140, "\n");
            AddTableData(builder, 141, item.FormattedUniqueBrowsersDeltaPercentage);
            builder.AddMarkupContent(144, "\n");
            AddTableData(builder, 145, item.FormattedVisits);
            builder.AddMarkupContent(148, "\n");
            AddTableData(builder, 149, item.FormattedVisitsDeltaPercentage);
            builder.AddMarkupContent(152, "\n");
            AddTableData(builder, 153, item.FormattedVisitsPerUnique);
            builder.AddMarkupContent(156, "\n");
            AddTableData(builder, 157, item.FormattedPageViewsPerVisit);
        }

        /// <summary>
        /// The value is typed as object, so both numeric and string properties go through one path
        /// and are rendered as text.
        /// </summary>
        private static void AddTableData(RenderTreeBuilder builder, int sequence, object? value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableData>(0);
            // Each cell's fragment captures its own value and writes it as text content, not as
            // markup.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
