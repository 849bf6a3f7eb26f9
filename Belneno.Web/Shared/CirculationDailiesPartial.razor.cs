/*
 * Renders a card holding up to three daily-press circulation tables, built directly with
 * RenderTreeBuilder calls. BuildRenderTree opens a Card whose header shows a title, a loading
 * indicator and an info component. The card body calls BuildTable three times, each with its own
 * row list from the CirculationVM model and its own static column array. Every table starts with
 * the same five columns (year, period, day, issues, circulation), written by BuildHead and
 * BuildRow, and then adds the columns from its TableColumn array. The card is hidden when nothing
 * is loading and all three row collections are empty.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class CirculationDailiesPartial : ComponentBase
{
    /// <summary>
    /// Pairs the header title and the Field value passed to TableHead with a selector that reads
    /// the formatted cell value from a row, so a column's header and cells are defined in one place
    /// and always appear in the same order.
    /// </summary>
    private sealed record TableColumn(string Title, string Field, Func<DailiesTableRow, object?> Value);

    /// <summary>
    /// The array order sets the order of both the header cells and the row cells of the simplified
    /// table.
    /// </summary>
    private static readonly TableColumn[] SimplifiedColumns =
    {
        new("Betaln grad", "DegreeOfPayment", row => row.FormattedDegreeOfPayment),
        new("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
        new("Rabatt", "Discount", row => row.FormattedDiscount),
        new("Sålda lösnr", "SingleCopies", row => row.FormattedSingleCopies),
        new("Friex", "FreeCopies", row => row.FormattedFreeCopies)
    };

    /// <summary>
    /// Splits discount into three ranges and adds a block column, compared with the simplified set.
    /// </summary>
    private static readonly TableColumn[] Regulation2013Columns =
    {
        new("Betaln grad", "DegreeOfPayment", row => row.FormattedDegreeOfPayment),
        new("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
        new("Rabatt 1-25%", "Discount1To25", row => row.FormattedDiscount1To25),
        new("Rabatt 25-50%", "Discount25To50", row => row.FormattedDiscount25To50),
        new("Rabatt 50-99%", "Discount50To99", row => row.FormattedDiscount50To99),
        new("Block ab", "Block", row => row.FormattedBlock),
        new("Sålda lösnr", "SingleCopies", row => row.FormattedSingleCopies),
        new("Friex", "FreeCopies", row => row.FormattedFreeCopies)
    };

    /// <summary>
    /// Drops the 50-99% discount range and splits free copies into three separate columns.
    /// </summary>
    private static readonly TableColumn[] StandardColumns =
    {
        new("Betaln grad", "DegreeOfPayment", row => row.FormattedDegreeOfPayment),
        new("Fullt bet", "FullyPaid", row => row.FormattedFullyPaid),
        new("Rabatt 1-25%", "Discount1To25", row => row.FormattedDiscount1To25),
        new("Rabatt 25-50%", "Discount25To50", row => row.FormattedDiscount25To50),
        new("Block ab", "Block", row => row.FormattedBlock),
        new("Sålda lösnr", "SingleCopies", row => row.FormattedSingleCopies),
        new("Friex dok", "FreeCopiesDocumented", row => row.FormattedFreeCopiesDocumented),
        new("Friex övr", "FreeCopiesOther", row => row.FormattedFreeCopiesOther),
        new("Friex tillf", "FreeCopiesTemporary", row => row.FormattedFreeCopiesTemporary)
    };

    [Parameter] public bool IsLoading { get; set; }

    /// <summary>
    /// While loading, the card stays visible so the header's Loading indicator can show before any
    /// rows arrive. For example, IsLoading false with all three Any flags false hides the card, and
    /// IsLoading true never hides it.
    /// </summary>
    private bool IsDailiesTableHidden => !IsLoading && !Model.AnyDailiesTableRows &&
                                         !Model.AnyDailiesSimplifiedTableRows &&
                                         !Model.AnyDailiesRegulation2013TableRows;

    /// <summary>
    /// Defaults to an empty model so the properties read during rendering have an instance when no
    /// model has been assigned.
    /// </summary>
    [Parameter] public CirculationVM Model { get; set; } = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", (object)Size.Large);
        builder.AddAttribute(2, "Background", (object)Background.Light);
        builder.AddAttribute(3, "Class", (object)"mt-4 mr-3 mb-5 ml-3");
        builder.AddAttribute(4, "Hidden", (object)IsDailiesTableHidden);
        // Sequence numbers here are fixed literals so the renderer can match frames between
        // renders when it diffs them.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(6);
            card.AddAttribute(7, "Class", (object)"d-flex justify-content-between");
            card.AddAttribute(8, "ChildContent", (RenderFragment)BuildHeader);
            card.CloseComponent();
            card.OpenComponent<CardBody>(9);
            card.AddAttribute(10, "ChildContent", (RenderFragment)BuildBody);
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header--left");
        builder.AddMarkupContent(2, "\r\n            TS-upplaga - Dagspress\r\n            ");
        builder.OpenComponent<Loading>(3);
        builder.AddAttribute(4, "IsLoading", (object)IsLoading);
        builder.AddAttribute(5, "Class", (object)"ml-3");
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
        // Each BuildTable call is wrapped in its own region because every call reuses sequence
        // numbers 0 to 7. The region gives each table its own sequence scope, so the three tables
        // do not collide.
        builder.OpenRegion(0);
        BuildTable(builder, "card--large-row", Model.DailiesSimplifiedTableRows, SimplifiedColumns, false);
        builder.CloseRegion();
        builder.OpenRegion(1);
        BuildTable(builder, "card--large-row mt-5 mb-5", Model.DailiesRegulation2013TableRows, Regulation2013Columns, false);
        builder.CloseRegion();
        builder.OpenRegion(2);
        // Only the standard table passes true, so its Issues cell goes through the TableData
        // component rather than a raw td element.
        BuildTable(builder, "card--large-row mt-5 mb-5", Model.DailiesTableRows, StandardColumns, true);
        builder.CloseRegion();
    }

    private static void BuildTable(RenderTreeBuilder builder, string rowClass, IList<DailiesTableRow> rows,
        IReadOnlyList<TableColumn> columns, bool issuesAsTableData)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", rowClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "layout-table");
        builder.OpenComponent<Table<DailiesTableRow>>(4);
        builder.AddAttribute(5, "Items", (object)rows);
        // These fragments capture columns and the flag, so the Table component can invoke them
        // later with its own builder for the header and for each item.
        builder.AddAttribute(6, "HeadContent", (RenderFragment)(head => BuildHead(head, columns)));
        builder.AddAttribute(7, "RowTemplate",
            (RenderFragment<DailiesTableRow>)(item => row => BuildRow(row, item, columns, issuesAsTableData)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private static void BuildHead(RenderTreeBuilder builder, IReadOnlyList<TableColumn> columns)
    {
        // Fixed headers are spaced four apart because AddHead uses sequence through sequence+3.
        AddHead(builder, 0, "År", "Year", false);
        AddHead(builder, 4, "Period", "Period", false);
        AddHead(builder, 8, "Dag", "Day", false);
        AddHead(builder, 12, "Antal nr", "Issues", true);
        AddHead(builder, 16, "TS-upplaga", "Circulation", true);
        // The region lets every loop iteration reuse sequence 0 without clashing with the fixed
        // headers above.
        builder.OpenRegion(20);
        foreach (var column in columns)
        {
            AddHead(builder, 0, column.Title, column.Field, true);
        }
        builder.CloseRegion();
    }

    private static void AddHead(RenderTreeBuilder builder, int sequence, string title, string field, bool alignRight)
    {
        builder.OpenComponent<TableHead<DailiesTableRow>>(sequence);
        // When alignRight is false, the Align attribute is left out entirely rather than set to
        // another value, so TableHead's own default applies.
        if (alignRight)
        {
            builder.AddAttribute(sequence + 1, "Align", (object)Align.Right);
        }
        builder.AddAttribute(sequence + 2, "Title", (object)title);
        builder.AddAttribute(sequence + 3, "Field", (object)field);
        builder.CloseComponent();
    }

    private static void BuildRow(RenderTreeBuilder builder, DailiesTableRow item, IReadOnlyList<TableColumn> columns,
        bool issuesAsTableData)
    {
        AddCell(builder, 0, item.Year, false);
        AddCell(builder, 4, item.FormattedPeriod, false);
        AddCell(builder, 8, item.Day, false);

        // Both branches right-align Issues. The false branch writes a plain td with role cell and
        // class text-right, using sequences 16 to 19, which sit clear of the 12 to 15 range
        // AddCell uses.
        if (issuesAsTableData)
        {
            AddCell(builder, 12, item.Issues, true);
        }
        else
        {
            builder.OpenElement(16, "td");
            builder.AddAttribute(17, "role", "cell");
            builder.AddAttribute(18, "class", "text-right");
            builder.AddContent(19, (object)item.Issues);
            builder.CloseElement();
        }

        // When a note exists, the circulation cell shows it as a tooltip and appends an info icon.
        // Otherwise a plain right-aligned TableData is written at 26, which leaves room for
        // AddCell's +3 offsets.
        if (item.Note != null)
        {
            builder.OpenElement(20, "td");
            builder.AddAttribute(21, "role", "cell");
            builder.AddAttribute(22, "class", "d-flex align-items-center justify-content-end text-right");
            builder.AddAttribute(23, "title", item.Note);
            builder.AddContent(24, item.FormattedCirculation);
            builder.AddMarkupContent(25, "\r\n                                <i class=\"fas fa-info info-table-cell ml-1\"></i>");
            builder.CloseElement();
        }
        else
        {
            AddCell(builder, 26, item.FormattedCirculation, true);
        }

        builder.OpenRegion(30);
        foreach (var column in columns)
        {
            // Each selector runs against the current row, which yields cells in the same order as
            // the headers BuildHead wrote from the same columns array.
            AddCell(builder, 0, column.Value(item), true);
        }
        builder.CloseRegion();
    }

    private static void AddCell(RenderTreeBuilder builder, int sequence, object? value, bool alignRight)
    {
        builder.OpenComponent<TableData>(sequence);
        if (alignRight)
        {
            builder.AddAttribute(sequence + 1, "Align", (object)Align.Right);
        }
        // The value is captured by the nested fragment and rendered as its text content inside
        // TableData.
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(content => content.AddContent(0, value)));
        builder.CloseComponent();
    }
}
