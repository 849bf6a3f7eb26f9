/*
 * Renders a large card holding a table of simplified paper rows taken from the CirculationVM
 * parameter. BuildRenderTree builds the card and hands its header and body to RenderHeader and
 * RenderBody as render fragments. The body passes the model's rows to a generic Table, with
 * RenderTableHead for the column headers and RenderTableRow for each item. Both of those call
 * shared helpers that wrap each header or cell in its own region, so the helpers can reuse fixed
 * sequence numbers. The card is hidden only when nothing is loading and the model reports no rows.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class CirculationSimplifiedPapersPartial : ComponentBase
    {
        [Parameter]
        public bool IsLoading { get; set; }

        /// <summary>
        /// The card stays visible while loading even with no rows, so the header's loading
        /// indicator can show. With IsLoading false and no rows it is true and the card is hidden.
        /// </summary>
        bool IsSimplifiedPapersTableHidden => !IsLoading && !Model.AnySimplifiedPaperTableRows;

        /// <summary>
        /// Starts as a new instance, so the hidden check and the table can read Model before the
        /// parent supplies one.
        /// </summary>
        [Parameter]
        public CirculationVM Model { get; set; } = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Size", Size.Large);
            builder.AddAttribute(2, "Background", Background.Light);
            builder.AddAttribute(3, "Class", "mt-4 mr-3 mb-5 ml-3");
            builder.AddAttribute(4, "Hidden", IsSimplifiedPapersTableHidden);
            // Each nested fragment gets its own builder, so the sequence numbers inside a fragment
            // are numbered on their own.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardContent =>
            {
                cardContent.OpenComponent<CardHeader>(6);
                cardContent.AddAttribute(7, "Class", "d-flex justify-content-between");
                cardContent.AddAttribute(8, "ChildContent", (RenderFragment)RenderHeader);
                cardContent.CloseComponent();
                cardContent.OpenComponent<CardBody>(9);
                cardContent.AddAttribute(10, "ChildContent", (RenderFragment)RenderBody);
                cardContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The left side shows the title text followed by a Loading component bound to IsLoading.
        /// The right side holds an Info component with no parameters.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header--left");
            builder.AddMarkupContent(2, "TS-distribution ");
            builder.OpenComponent<Loading>(3);
            builder.AddAttribute(4, "IsLoading", IsLoading);
            builder.AddAttribute(5, "Class", "ml-3");
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "header--right");
            builder.OpenComponent<Info>(8);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card--large-row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-table");
            builder.OpenComponent<Table<SimplifiedPaperTableRow>>(4);
            builder.AddAttribute(5, "Items", Model.SimplifiedPaperTableRows);
            // The row template builds one fragment per item, and RenderTableRow fills that item's
            // cells.
            builder.AddAttribute(6, "HeadContent", (RenderFragment)RenderTableHead);
            builder.AddAttribute(7, "RowTemplate",
                (RenderFragment<SimplifiedPaperTableRow>)(item => rowBuilder => RenderTableRow(rowBuilder, item)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The columns are listed in the same order as the cells in RenderTableRow. Each Field
        /// string names the matching SimplifiedPaperTableRow property.
        /// </summary>
        private static void RenderTableHead(RenderTreeBuilder builder)
        {
            RenderHead(builder, 0, "År", "Year");
            RenderHead(builder, 1, "Period", "PeriodName");
            RenderHead(builder, 2, "Dag", "Day");
            RenderHead(builder, 3, "Antal nr", "Issues", Align.Right);
            RenderHead(builder, 4, "TS-upplaga", "Circulation", Align.Right);
            RenderHead(builder, 5, "Post-distribution", "PostalCopies", Align.Right);
            RenderHead(builder, 6, "Sålda lösnr.", "SingleCopies", Align.Right);
            RenderHead(builder, 7, "Utgivningsort", "RegionName");
        }

        private static void RenderHead(RenderTreeBuilder builder, int sequence, string title, string field, Align? align = null)
        {
            // The region gives each call its own sequence scope, so the fixed numbers 0 to 3 below
            // don't collide between columns.
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableHead<SimplifiedPaperTableRow>>(0);
            // The Align attribute is left out completely when no alignment is passed, rather than
            // sent as null.
            if (align.HasValue)
            {
                builder.AddAttribute(1, "Align", align.Value);
            }
            builder.AddAttribute(2, "Title", title);
            builder.AddAttribute(3, "Field", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void RenderTableRow(RenderTreeBuilder builder, SimplifiedPaperTableRow item)
        {
            RenderCell(builder, 0, item.Year);
            RenderCell(builder, 1, item.PeriodName);
            RenderCell(builder, 2, item.Day);
            RenderCell(builder, 3, item.Issues, Align.Right);

            // Each branch uses its own sequence numbers (4 to 9 for the note cell, 10 for the
            // plain cell), so the diff can tell which branch was rendered before. A row with a
            // note keeps the circulation value and shows the note as a hover title next to an info
            // icon.
            if (item.Note != null)
            {
                builder.OpenElement(4, "td");
                builder.AddAttribute(5, "role", "cell");
                builder.AddAttribute(6, "class", "d-flex align-items-center justify-content-end text-right");
                builder.AddAttribute(7, "title", item.Note);
                builder.AddContent(8, item.Circulation);
                builder.AddMarkupContent(9, " <i class=\"fas fa-info info-table-cell ml-1\"></i>");
                builder.CloseElement();
            }
            else
            {
                RenderCell(builder, 10, item.Circulation, Align.Right);
            }

            RenderCell(builder, 11, item.PostalCopies, Align.Right);
            RenderCell(builder, 12, item.SingleCopies, Align.Right);
            RenderCell(builder, 13, item.RegionName);
        }

        /// <summary>
        /// The value is captured by the child-content closure and written with AddContent when
        /// TableData renders its content.
        /// </summary>
        private static void RenderCell(RenderTreeBuilder builder, int sequence, object value, Align? align = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableData>(0);
            if (align.HasValue)
            {
                builder.AddAttribute(1, "Align", align.Value);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
