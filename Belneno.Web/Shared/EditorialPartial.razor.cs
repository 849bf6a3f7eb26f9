/*
 * Renders an editorial view: a toolbar with a schedule drop-down and a loading indicator, followed
 * by up to three tables for orders, bookings and releases. Choosing a schedule passes the change
 * event up to the parent through OnRefreshEditorial; this component does not reload anything
 * itself. Each table is shown while loading or when its rows list has entries. All three tables
 * are built by one helper, which takes a header fragment and a row template made from column
 * titles and cell accessors.
 */
using System.Collections.Generic;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class EditorialPartial : ComponentBase
    {
        [Parameter]
        public bool IsLoading { get; set; }

        [Parameter]
        public EventCallback<ChangeEventArgs> OnRefreshEditorial { get; set; }

        [Parameter]
        public EditorialVM Model { get; set; }

        [Parameter]
        public OverviewBodyRequest BodyRequest { get; set; }

        /// <summary>
        /// Lets the select's onchange be bound to a method on this component. The event args go to
        /// the parent unchanged, so the parent reads the chosen option's value from them.
        /// </summary>
        private async Task RefreshEditorial(ChangeEventArgs e)
        {
            await OnRefreshEditorial.InvokeAsync(e);
        }

        /// <summary>
        /// A table is hidden only when loading has finished and its rows are null or empty. A null
        /// list gives null, and null != true is true. While loading, all three sections render even
        /// with no rows. Model itself must not be null.
        /// </summary>
        private bool IsOrderTableHidden => !IsLoading && Model.OrderTableRows?.Any() != true;
        private bool IsBookingTableHidden => !IsLoading && Model.BookingTableRows?.Any() != true;
        private bool IsReleaseTableHidden => !IsLoading && Model.ReleaseTableRows?.Any() != true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "no-card mr-3 ml-3");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "toolbar d-flex align-items-center");
            builder.OpenElement(4, "select");
            // Selects the option whose value matches the current schedule id. This is one-way:
            // picking another option does not write the id back, it only raises onchange.
            builder.AddAttribute(5, "value", Model.EditorialScheduleId);
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, RefreshEditorial));
            builder.OpenComponent<Loop<KeyValuePair<int, string>>>(7);
            builder.AddAttribute(8, "Items", Model.EditorialSelectOptions);
            builder.AddAttribute(9, "ChildContent", (RenderFragment<KeyValuePair<int, string>>)(option => optionBuilder =>
            {
                optionBuilder.OpenElement(0, "option");
                optionBuilder.AddAttribute(1, "value", option.Key);
                optionBuilder.AddContent(2, option.Value);
                optionBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenComponent<Loading>(10);
            builder.AddAttribute(11, "IsLoading", IsLoading);
            builder.AddAttribute(12, "Class", "ml-3");
            builder.CloseComponent();
            builder.CloseElement();

            // Each section has its own outer sequence number (13, 14, 15), so the diff can still
            // tell the sections apart when some of them are left out.
            if (!IsOrderTableHidden)
            {
                AddTableSection(builder, 13, Model.OrderTableRows,
                    TableHeadRows<OrderTableRow>("Beordring",
                        ("Typ", "Type"),
                        ("Text", "Text")),
                    TableRowTemplate<OrderTableRow>(
                        item => item.Type,
                        item => item.Text));
            }

            if (!IsBookingTableHidden)
            {
                AddTableSection(builder, 14, Model.BookingTableRows,
                    TableHeadRows<BookingTableRow>("Bokningsupplysningar",
                        ("Placering", "Position"),
                        ("Införandedag", "Days"),
                        ("Materialdag", "MaterialDay"),
                        ("Bokningsdag", "BookingDay"),
                        ("Avbokningsdag", "CancellationDay")),
                    TableRowTemplate<BookingTableRow>(
                        item => item.Position,
                        item => item.Days,
                        item => item.MaterialDay,
                        item => item.BookingDay,
                        item => item.CancellationDay));
            }

            if (!IsReleaseTableHidden)
            {
                AddTableSection(builder, 15, Model.ReleaseTableRows,
                    TableHeadRows<ReleaseTableRow>("Utgivningsplan",
                        ("Nr", "Number"),
                        ("Utgivningsdag", "DateName"),
                        ("Materialdag", "MaterialDay"),
                        ("Bokningsdag", "BookingDay"),
                        ("Avbokningsdag", "CancellationDay"),
                        ("Namn", "Name")),
                    TableRowTemplate<ReleaseTableRow>(
                        row => row.Number,
                        row => row.DateName,
                        row => row.MaterialDay,
                        row => row.BookingDay,
                        row => row.CancellationDay,
                        row => row.Name));
            }

            builder.CloseElement();
        }

        private static void AddTableSection<TItem>(RenderTreeBuilder builder, int sequence, IList<TItem> items, RenderFragment headContent, RenderFragment<TItem> rowTemplate)
        {
            // The region gives the helper its own sequence-number space, so its local numbers 0 to
            // 8 cannot clash with the caller's numbers or with the other sections.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "layout-section");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-table");
            builder.OpenComponent<Table<TItem>>(4);
            builder.AddAttribute(5, "Items", items);
            builder.AddAttribute(6, "Class", "table-fixed");
            builder.AddAttribute(7, "HeadContent", headContent);
            builder.AddAttribute(8, "RowTemplate", rowTemplate);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static RenderFragment TableHeadRows<TItem>(string caption, params (string Title, string Field)[] columns) => builder =>
        {
            // The caption row spans every column. For example, the booking table passes five
            // columns, which gives colspan="5" and puts the caption over the whole width.
            builder.AddMarkupContent(0, $"<tr role=\"row\" class=\"row-header pt-3 pb-3\"><th role=\"columnheader\" colspan=\"{columns.Length}\" class=\"text-left\">{caption}</th></tr>");
            builder.OpenElement(1, "tr");
            // Every column reuses sequence 2. The diff matches sibling headers by their position,
            // so the column order must stay fixed.
            foreach (var column in columns)
            {
                builder.OpenComponent<TableHead<TItem>>(2);
                builder.AddAttribute(3, "Title", column.Title);
                builder.AddAttribute(4, "Field", column.Field);
                builder.CloseComponent();
            }
            builder.CloseElement();
        };

        /// <summary>
        /// Builds a row template that emits one TableData cell per accessor, in the order given.
        /// That order must match the column order passed to TableHeadRows, or values will land
        /// under the wrong headers.
        /// </summary>
        private static RenderFragment<TItem> TableRowTemplate<TItem>(params Func<TItem, object>[] cells) => item => builder =>
        {
            foreach (var cell in cells)
            {
                builder.OpenComponent<TableData>(0);
                // The accessor's result is added as an object, so it is rendered as text.
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, cell(item))));
                builder.CloseComponent();
            }
        };
    }
}
