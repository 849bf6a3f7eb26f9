/*
 * A page component, reachable under four route shapes, that loads one view model of sections,
 * attachments and texts and shows it as two tables inside a card. On initialization it builds a
 * request with the base class helper, awaits the common service, then clears the loading flag.
 * Rendering is written by hand through the render tree builder: a loading card first, then the
 * table card. The table and alert visibility flags are derived from the loading flag and the row
 * checks on the model, so the empty-data alert appears only when at least one table is hidden.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Enums;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Pages.Print
{
    /// <summary>
    /// Sektioner och bilagor
    /// </summary>
    [Authorize]
    [Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/attachment")]
    [Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/attachment")]
    [Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/attachment")]
    [Route("/{BasePlatform}/{BaseName}/free/{MediaName}/attachment")]
    [Layout(typeof(OverviewLayout))]
    public class Attachment : PageComponent
    {
        [Inject]
        public ICommonService CommonService { get; set; } = null!;

        [Parameter]
        public string BasePlatform { get; set; } = null!;

        [Parameter]
        public string BaseName { get; set; } = null!;

        [Parameter]
        public string MediaName { get; set; } = null!;

        /// <summary>
        /// Starts true so the first render shows only the loading card. It is set to false after
        /// loading even when the load fails, because LoadData catches its own exceptions.
        /// </summary>
        private bool isLoading = true;

        private string emptyRowStatus = "Information saknas";

        /// <summary>
        /// Starts as an empty instance, which stays in place if the service call throws, so the
        /// body still has a model to read.
        /// </summary>
        private AttachmentVM model = new AttachmentVM();

        private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

        protected async override Task OnInitializedAsync()
        {
            // The request must be built before LoadData, which reads this field rather than taking
            // a parameter.
            bodyRequest = CreatePageBodyRequest();

            await LoadData();

            // Clearing the flag after the await makes the next render switch from the loading card
            // to the table card.
            isLoading = false;
        }

        private async Task LoadData()
        {
            try
            {
                // The service result replaces the initial empty model only when the call completes
                // without throwing.
                model = await CommonService.GetAttachmentBody(bodyRequest);
            }
            catch (Exception ex)
            {
                // A failed load is reported through the layout instead of being rethrown, so
                // initialization still finishes and the flag is cleared.
                await Layout!.AddErrorMessage(ex);
            }
        }

        /// <summary>
        /// Gör row status hidden om data finns i båda tabellerna
        /// </summary>
        private bool RowStatusHidden => isLoading || (MediaSectionTableHidden == false && MediaTextTableHidden == false);

        /// <summary>
        /// Gör media section table hidden om ingen data finns
        /// </summary>
        private bool MediaSectionTableHidden => isLoading == false && model?.AnyMediaSectionTableRows != true;

        /// <summary>
        /// Gör media text table hidden om ingen data finns
        /// </summary>
        private bool MediaTextTableHidden => isLoading == false && model?.AnyMediaTextTableRows != true;

        /// <summary>
        /// Only one branch runs per render because of the early return. The two branches use
        /// separate sequence ranges (0–1 and 2–8) so the renderer can tell their frames apart.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isLoading)
            {
                builder.OpenComponent<Card>(0);
                // RenderLoading is passed as a method group and reads isLoading, which is true in
                // this branch.
                builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderLoading));
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "overview-content");
            builder.OpenComponent<Card>(4);
            builder.AddAttribute(5, "Size", Size.Large);
            builder.AddAttribute(6, "Background", Background.Light);
            builder.AddAttribute(7, "Class", "mt-5 mr-3 mb-5 ml-3");
            // The whole card body is produced by RenderCardContent, which fans out to the header
            // and body builders below.
            builder.AddAttribute(8, "ChildContent", new RenderFragment(RenderCardContent));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderLoading(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Loading>(0);
            // Receives true here, since this fragment is only used while loading.
            builder.AddAttribute(1, "IsLoading", isLoading);
            builder.CloseComponent();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddAttribute(1, "Class", "mb-3 d-flex justify-content-between");
            builder.AddAttribute(2, "ChildContent", new RenderFragment(RenderCardHeader));
            builder.CloseComponent();

            builder.OpenComponent<CardBody>(3);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(RenderCardBody));
            builder.CloseComponent();
        }

        private void RenderCardHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header--left");
            builder.AddContent(2, "Sektioner/Bilagor ");
            // This spinner is reached only through the non-loading branch, and isLoading never
            // returns to true, so it always receives false.
            builder.OpenComponent<Loading>(3);
            builder.AddAttribute(4, "IsLoading", isLoading);
            builder.AddAttribute(5, "Class", "ml-3");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "header--right");
            // Info is added with no attributes.
            builder.OpenComponent<Info>(8);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderCardBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card--large-row layout-table");

            builder.OpenComponent<Alert>(2);
            // Example: sections have rows but texts have none. MediaTextTableHidden is then true,
            // so RowStatusHidden is false and the alert shows above the section table.
            builder.AddAttribute(3, "Hidden", RowStatusHidden);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(content => content.AddContent(0, emptyRowStatus)));
            builder.CloseComponent();

            builder.OpenComponent<Table<MediaSectionTableRow>>(5);
            // The rows are read straight from the model, which the service call may have replaced.
            builder.AddAttribute(6, "Items", model.MediaSectionTableRows);
            builder.AddAttribute(7, "Hidden", MediaSectionTableHidden);
            builder.AddAttribute(8, "HeadContent", new RenderFragment(RenderMediaSectionHead));
            // RenderMediaSectionRow is wrapped as a generic fragment, so the table calls it once
            // per row.
            builder.AddAttribute(9, "RowTemplate", new RenderFragment<MediaSectionTableRow>(RenderMediaSectionRow));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card--large-row layout-table mt-5");

            builder.OpenComponent<Table<MediaTextTableRow>>(12);
            builder.AddAttribute(13, "Items", model.MediaTextTableRows);
            builder.AddAttribute(14, "Hidden", MediaTextTableHidden);
            builder.AddAttribute(15, "HeadContent", new RenderFragment(RenderMediaTextHead));
            builder.AddAttribute(16, "RowTemplate", new RenderFragment<MediaTextTableRow>(RenderMediaTextRow));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void RenderMediaSectionHead(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "tr");
            builder.AddAttribute(1, "role", "row");
            builder.AddAttribute(2, "class", "sticky-head");
            // AddTableHead uses sequence, sequence+1 and sequence+2. Steps of 10 keep each
            // header's frames distinct, for example 10–12 and then 20–22.
            AddTableHead<MediaSectionTableRow>(builder, 10, "Sektion/Bilaga", "MediaSectionType");
            AddTableHead<MediaSectionTableRow>(builder, 20, "Namn", "Name");
            AddTableHead<MediaSectionTableRow>(builder, 30, "Typ", "SectionName");
            // The header field is "Frequency", while the matching cell shows FormattedFrequency.
            AddTableHead<MediaSectionTableRow>(builder, 40, "Frekvens", "Frequency");
            AddTableHead<MediaSectionTableRow>(builder, 50, "Utgivning", "Weekdays");
            AddTableHead<MediaSectionTableRow>(builder, 60, "Not", "Text");
            builder.CloseElement();
        }

        /// <summary>
        /// Each call returns a fragment for one row. Cell sequences step by 10 because AddTableData
        /// also uses sequence+1.
        /// </summary>
        private RenderFragment RenderMediaSectionRow(MediaSectionTableRow item) => builder =>
        {
            // The cell order must match the header order in RenderMediaSectionHead, or values fall
            // under the wrong titles.
            AddTableData(builder, 0, item.MediaSectionType);
            AddTableData(builder, 10, item.Name);
            AddTableData(builder, 20, item.SectionName);
            AddTableData(builder, 30, item.FormattedFrequency);
            AddTableData(builder, 40, item.Weekdays);
            AddTableData(builder, 50, item.Text);
        };

        private void RenderMediaTextHead(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "tr");
            builder.AddAttribute(1, "role", "row");
            builder.AddAttribute(2, "class", "sticky-head");
            AddTableHead<MediaTextTableRow>(builder, 10, "Typ", "TextType");
            AddTableHead<MediaTextTableRow>(builder, 20, "Text", "Text");
            builder.CloseElement();
        }

        /// <summary>
        /// Same pattern as the section rows, with two cells that match the two headers in
        /// RenderMediaTextHead.
        /// </summary>
        private RenderFragment RenderMediaTextRow(MediaTextTableRow item) => builder =>
        {
            AddTableData(builder, 0, item.TextType);
            AddTableData(builder, 10, item.Text);
        };

        /// <summary>
        /// Adds one header component with a display title and a field name. It occupies three
        /// consecutive sequence numbers starting at sequence.
        /// </summary>
        private static void AddTableHead<TItem>(RenderTreeBuilder builder, int sequence, string title, string field)
        {
            builder.OpenComponent<TableHead<TItem>>(sequence);
            builder.AddAttribute(sequence + 1, "Title", title);
            builder.AddAttribute(sequence + 2, "Field", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps any value in a TableData component whose child content renders that value as text.
        /// It uses sequence and sequence+1.
        /// </summary>
        private static void AddTableData(RenderTreeBuilder builder, int sequence, object? value)
        {
            builder.OpenComponent<TableData>(sequence);
            // The inner fragment has its own builder, so its sequence 0 does not collide with the
            // outer numbers.
            builder.AddAttribute(sequence + 1, "ChildContent", new RenderFragment(content => content.AddContent(0, value)));
            builder.CloseComponent();
        }
    }
}
