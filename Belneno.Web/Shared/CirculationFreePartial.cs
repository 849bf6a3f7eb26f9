/*
 * Draws a card that holds a table of rows from Model.FreePapersTableRows, with a header label, a
 * loading indicator and an info note. The render tree is built by hand: BuildRenderTree opens the
 * card and hands it BuildCardContent, which splits into BuildHeader and BuildBody. The table gets
 * BuildHeadContent for its column heads and BuildRow for each item. The two helpers at the end add
 * one head or one cell each, taking a base sequence number and using fixed offsets from it.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class CirculationFreePartial : ComponentBase
{
    [Parameter]
    public bool IsLoading { get; set; }
    
    /// <summary>
    /// The card stays visible while IsLoading is true, even with no rows, so the loading indicator
    /// can show. It is hidden only after loading ends and the model reports no free-paper rows.
    /// </summary>
    private bool IsTableHidden => !IsLoading && !Model.AnyFreePapersTableRow;

    [Inject]
    private NavigationManager NavigationManager { get; set; }
    
    [Parameter]
    public CirculationVM Model { get; set; } = new();

    /// <summary>
    /// Each call site uses its own literal sequence number, so the renderer can match frames
    /// between renders. Keep the numbers fixed and unique whenever you add or move elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "mt-4 mr-3 mb-5 ml-3");
        builder.AddAttribute(4, "Hidden", IsTableHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Card invokes this fragment as its ChildContent. The header takes sequences 6–20 and the body
    /// starts at 21, so the two ranges stay separate.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(6);
        builder.AddAttribute(7, "Class", "d-flex justify-content-between");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildHeader);
        builder.CloseComponent();

        builder.OpenComponent<CardBody>(21);
        builder.AddAttribute(22, "ChildContent", (RenderFragment)BuildBody);
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "header--left");
        builder.AddContent(11, "RS-distribution ");
        builder.OpenComponent<Loading>(12);
        builder.AddAttribute(13, "IsLoading", IsLoading);
        builder.AddAttribute(14, "Class", "ml-3");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "header--right");
        builder.OpenComponent<Info>(18);
        builder.AddAttribute(19, "Text", "Fr.o.m. 2018 avser Helår perioden juli – juni");
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "card--large-row");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "layout-table");

        builder.OpenComponent<Table<FreePapersTableRow>>(27);
        builder.AddAttribute(28, "Items", Model.FreePapersTableRows);
        builder.AddAttribute(29, "HeadContent", (RenderFragment)BuildHeadContent);
        // RowTemplate uses 81 so that its number comes after the 30–80 range that
        // BuildHeadContent's column heads occupy.
        builder.AddAttribute(81, "RowTemplate", (RenderFragment<FreePapersTableRow>)BuildRow);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each head claims four sequence numbers starting at its base: the component, then +1 Align,
    /// +2 Title and +3 Field. For example, 42 uses 42–45, and the next head starts at 47. The
    /// header order here should match the cell order in BuildRow.
    /// </summary>
    private static void BuildHeadContent(RenderTreeBuilder builder)
    {
        AddTableHead(builder, 30, "År", "Year");
        AddTableHead(builder, 34, "Period", "Period");
        AddTableHead(builder, 38, "Dag", "Day");
        AddTableHead(builder, 42, "Antal nr", "Issues", Align.Right);
        AddTableHead(builder, 47, "RS-distribution", "Circulation", Align.Right);
        AddTableHead(builder, 52, "Adr ex", "AddressedCopies", Align.Right);
        AddTableHead(builder, 57, "Oadr ex", "UnaddressedCopies", Align.Right);
        AddTableHead(builder, 62, "Bulk ex", "BulkCopies", Align.Right);
        AddTableHead(builder, 67, "Sålda lösnummer", "SingleCopies", Align.Right);
        AddTableHead(builder, 72, "Avvikande redov. period", "OddPeriodNote", Align.Right);
        AddTableHead(builder, 77, "Utgiv. ort", "RegionName", Align.Right);
    }

    /// <summary>
    /// The table calls this once per row, and the returned fragment writes that row's cells in
    /// column order.
    /// </summary>
    private static RenderFragment BuildRow(FreePapersTableRow item) => builder =>
    {
        AddTableData(builder, 82, item.Year);
        AddTableData(builder, 86, item.FormattedPeriod);
        AddTableData(builder, 90, item.Day);

        builder.OpenElement(94, "td");
        builder.AddAttribute(95, "role", "cell");
        builder.AddAttribute(96, "class", "text-right");
        builder.AddContent(97, item.Issues);
        builder.CloseElement();

        // When the row has a note, the circulation cell is written as a plain td. The note goes in
        // its title tooltip and an info icon follows the value. Without a note, the same column
        // uses the shared right-aligned cell, numbered 104 so that both branches keep distinct
        // sequences.
        if (item.Note != null)
        {
            builder.OpenElement(98, "td");
            builder.AddAttribute(99, "role", "cell");
            builder.AddAttribute(100, "class", "d-flex align-items-center justify-content-end text-right");
            builder.AddAttribute(101, "title", item.Note);
            builder.AddContent(102, item.FormattedCirculation);
            builder.AddMarkupContent(103, "<i class=\"fas fa-info info-table-cell ml-1\"></i>");
            builder.CloseElement();
        }
        else
        {
            AddTableData(builder, 104, item.FormattedCirculation, Align.Right);
        }

        AddTableData(builder, 108, item.AddressedCopies, Align.Right);
        AddTableData(builder, 113, item.UnaddressedCopies, Align.Right);
        AddTableData(builder, 118, item.BulkCopies, Align.Right);
        AddTableData(builder, 123, item.SingleCopies, Align.Right);
        AddTableData(builder, 128, item.OddPeriodNote, Align.Right);
        AddTableData(builder, 133, item.RegionName, Align.Right);
    };

    /// <summary>
    /// When align is null, no Align attribute is sent and TableHead uses its own default. Sequence
    /// +1 is then unused, but the offsets stay fixed so the numbers never shift.
    /// </summary>
    private static void AddTableHead(RenderTreeBuilder builder, int sequence, string title, string field, Align? align = null)
    {
        builder.OpenComponent<TableHead<FreePapersTableRow>>(sequence);
        if (align.HasValue)
        {
            builder.AddAttribute(sequence + 1, "Align", align.Value);
        }
        builder.AddAttribute(sequence + 2, "Title", title);
        builder.AddAttribute(sequence + 3, "Field", field);
        builder.CloseComponent();
    }

    private static void AddTableData(RenderTreeBuilder builder, int sequence, object content, Align? align = null)
    {
        builder.OpenComponent<TableData>(sequence);
        if (align.HasValue)
        {
            builder.AddAttribute(sequence + 1, "Align", align.Value);
        }
        // The content goes into its own nested fragment, whose sequence numbering starts again at
        // 0. AddContent with an object writes the value's string form.
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, content)));
        builder.CloseComponent();
    }
}
