/*
 * Renders a large light card with three circulation tables for magazines, building the render tree
 * in C# rather than Razor markup. BuildRenderTree opens a Card whose child content is a header
 * (title text, a loading indicator and an info icon) and a body. BuildBody calls BuildTable once
 * per row list in the CirculationVM parameter, and each call gets its own static column set. Every
 * table starts with five fixed columns (year, period, day, issues, circulation) and then appends
 * the set's columns. Header and rows loop over the same array, so they stay aligned.
 */
using System;
using System.Collections.Generic;
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class CirculationMagazinesPartial : ComponentBase
    {
        /// <summary>
        /// Each tuple gives the header text, the Field name passed to TableHead, and a selector for
        /// the row's formatted value. This set yields 5 fixed plus 5 extra columns, 10 in all.
        /// </summary>
        private static readonly (string Title, string Field, Func<DailiesTableRow, string> Value)[] SimplifiedColumns =
        {
            ("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
            ("Rabatt", "Discount", row => row.FormattedDiscount),
            ("Sålda lösnr", "SingleCopies", row => row.FormattedSingleCopies),
            ("Medlem ex", "MemberCopies", row => row.FormattedMemberCopies),
            ("Friex", "FreeCopies", row => row.FormattedFreeCopies)
        };

        /// <summary>
        /// Splits discounts and single copies into percentage bands, giving 5 fixed plus 9 columns,
        /// 14 per row.
        /// </summary>
        private static readonly (string Title, string Field, Func<DailiesTableRow, string> Value)[] Regulation2013Columns =
        {
            ("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
            ("Rabatt 1-25%", "Discount1To25", row => row.FormattedDiscount1To25),
            ("Rabatt 25-50%", "Discount25To50", row => row.FormattedDiscount25To50),
            ("Rabatt 50-99%", "Discount50To99", row => row.FormattedDiscount50To99),
            ("Lösnr fullbet.", "SingleCopies", row => row.FormattedSingleCopies),
            ("Lösnr rabatt 1-50%", "SingleCopies1To50", row => row.FormattedSingleCopies1To50),
            ("Lösnr rabatt 50-99%", "SingleCopies50To99", row => row.FormattedSingleCopies50To99),
            ("Medlem ex", "MemberCopies", row => row.FormattedMemberCopies),
            ("Friex", "FreeCopies", row => row.FormattedFreeCopies)
        };

        /// <summary>
        /// Splits free copies into documented and other, giving 5 fixed plus 7 columns, 12 per row.
        /// </summary>
        private static readonly (string Title, string Field, Func<DailiesTableRow, string> Value)[] MagazinesColumns =
        {
            ("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
            ("Rabatt 1-25%", "Discount1To25", row => row.FormattedDiscount1To25),
            ("Rabatt 25-50%", "Discount25To50", row => row.FormattedDiscount25To50),
            ("Sålda lösnr", "SingleCopies", row => row.FormattedSingleCopies),
            ("Medlem ex", "MemberCopies", row => row.FormattedMemberCopies),
            ("Friex dok", "FreeCopiesDocumented", row => row.FormattedFreeCopiesDocumented),
            ("Friex övr", "FreeCopiesOther", row => row.FormattedFreeCopiesOther)
        };

        [Parameter]
        public bool IsLoading { get; set; }

        [Parameter]
        public CirculationVM Model { get; set; } = new CirculationVM();

        /// <summary>
        /// The card stays visible while loading so the loading indicator can show. Once loading
        /// ends, it hides only if all three row lists are empty; if any one has rows, it shows.
        /// </summary>
        private bool IsMagazinesTableHidden => !IsLoading && (!Model.AnyMagazinesTableRows && !Model.AnyMagazinesSimplifiedTableRows && !Model.AnyMagazinesRegulation2013TableRows);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that Blazor's diff uses to match frames between
            // renders. Each RenderFragment lambda has its own numbering, which is why the nested
            // builders restart at 0.
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Size", Size.Large);
            builder.AddAttribute(2, "Background", Background.Light);
            builder.AddAttribute(3, "Class", "mt-4 mr-3 mb-5 ml-3");
            builder.AddAttribute(4, "Hidden", IsMagazinesTableHidden);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(0);
                cardBuilder.AddAttribute(1, "Class", "d-flex justify-content-between");
                cardBuilder.AddAttribute(2, "ChildContent", (RenderFragment)BuildHeader);
                cardBuilder.CloseComponent();
                cardBuilder.OpenComponent<CardBody>(3);
                cardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)BuildBody);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The left div holds the title text followed by the Loading component bound to IsLoading.
        /// The right div holds an Info component with no parameters.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header--left");
            builder.AddContent(2, "TS-upplaga - Tidskrift ");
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

        private void BuildBody(RenderTreeBuilder builder)
        {
            // All three tables are built whether or not their lists have rows. Only the last
            // passes true, which changes how its Issues cell is rendered. The values 0, 1 and 2
            // become region sequences inside BuildTable.
            BuildTable(builder, 0, "card--large-row", Model.MagazinesSimplifiedTableRows, SimplifiedColumns, false);
            BuildTable(builder, 1, "card--large-row mt-5 mb-5", Model.MagazinesRegulation2013TableRows, Regulation2013Columns, false);
            BuildTable(builder, 2, "card--large-row mt-5 mb-5", Model.MagazinesTableRows, MagazinesColumns, true);
        }

        private static void BuildTable(RenderTreeBuilder builder, int sequence, string rowClass, IList<DailiesTableRow> items,
            (string Title, string Field, Func<DailiesTableRow, string> Value)[] columns, bool issuesAsTableData)
        {
            // The region gives each table its own sequence scope, so the three calls can reuse the
            // inner numbers 0 to 7 without clashing.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "layout-table");
            builder.OpenComponent<Table<DailiesTableRow>>(4);
            builder.AddAttribute(5, "Items", items);
            // Both fragments capture the same columns array, so the head row and every data row
            // list the extra columns in the same order.
            builder.AddAttribute(6, "HeadContent", (RenderFragment)(headBuilder => BuildHeadRow(headBuilder, columns)));
            // Table invokes this template once per item; each call returns a fragment that writes
            // that item's cells.
            builder.AddAttribute(7, "RowTemplate", (RenderFragment<DailiesTableRow>)(item => rowBuilder => BuildRow(rowBuilder, item, columns, issuesAsTableData)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void BuildHeadRow(RenderTreeBuilder builder, (string Title, string Field, Func<DailiesTableRow, string> Value)[] columns)
        {
            // Year, period and day are left-aligned; issues, circulation and every extra column
            // are right-aligned.
            AddHead(builder, 0, "År", "Year", false);
            AddHead(builder, 1, "Period", "Period", false);
            AddHead(builder, 2, "Dag", "Day", false);
            AddHead(builder, 3, "Antal nr", "Issues", true);
            AddHead(builder, 4, "TS-upplaga", "Circulation", true);
            foreach (var column in columns)
            {
                // Every iteration reuses sequence 5, and the region opened in AddHead keeps each
                // head's inner frames separate.
                AddHead(builder, 5, column.Title, column.Field, true);
            }
        }

        private static void BuildRow(RenderTreeBuilder builder, DailiesTableRow item,
            (string Title, string Field, Func<DailiesTableRow, string> Value)[] columns, bool issuesAsTableData)
        {
            AddCell(builder, 0, item.Year, false);
            AddCell(builder, 1, item.FormattedPeriod, false);
            AddCell(builder, 2, item.Day, false);

            // Both branches right-align the issues value. One goes through the TableData
            // component; the other writes a plain td with role cell and a text-right class.
            if (issuesAsTableData)
            {
                AddCell(builder, 3, item.Issues, true);
            }
            else
            {
                builder.OpenElement(4, "td");
                builder.AddAttribute(5, "role", "cell");
                builder.AddAttribute(6, "class", "text-right");
                builder.AddContent(7, item.Issues);
                builder.CloseElement();
            }

            // With a note, the circulation cell carries the note as its title tooltip and appends
            // an info icon after the value. Without one, it is an ordinary right-aligned cell.
            if (item.Note != null)
            {
                builder.OpenElement(8, "td");
                builder.AddAttribute(9, "role", "cell");
                builder.AddAttribute(10, "class", "d-flex align-items-center justify-content-end text-right");
                builder.AddAttribute(11, "title", item.Note);
                builder.AddContent(12, item.FormattedCirculation);
                builder.AddMarkupContent(13, " <i class=\"fas fa-info info-table-cell ml-1\"></i>");
                builder.CloseElement();
            }
            else
            {
                // Sequence 14 differs from the 8 to 13 used above, so switching a row between the
                // note and no-note forms makes Blazor replace the cell instead of patching it.
                AddCell(builder, 14, item.FormattedCirculation, true);
            }

            foreach (var column in columns)
            {
                // The selector runs at render time, so the cell shows the row's current formatted
                // value. Each iteration reuses sequence 15 inside its own region.
                AddCell(builder, 15, column.Value(item), true);
            }
        }

        /// <summary>
        /// Align is set only for right-aligned heads; otherwise TableHead keeps its own default.
        /// </summary>
        private static void AddHead(RenderTreeBuilder builder, int sequence, string title, string field, bool alignRight)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableHead<DailiesTableRow>>(0);
            if (alignRight)
            {
                builder.AddAttribute(1, "Align", Align.Right);
            }
            builder.AddAttribute(2, "Title", title);
            builder.AddAttribute(3, "Field", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Content is typed as object so both strings and the row's other values can be passed; the
        /// closure captures it for the TableData child content.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, object content, bool alignRight)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableData>(0);
            if (alignRight)
            {
                builder.AddAttribute(1, "Align", Align.Right);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, content)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
