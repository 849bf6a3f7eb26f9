/*
 * Renders a digital ad price list as an accordion of price groups, each holding sortable price
 * tables, plus an alert for the empty state. BuildRenderTree hands RenderGroups to the accordion.
 * RenderGroups loops over Model.AdPriceGroups and calls RenderGroup for each group. RenderTables
 * then loops over that group's tables and calls RenderTable, which gets RenderTableHead once and
 * RenderTableRow per row. Only the top-level steps read instance state; every nested renderer is
 * static and gets its data through lambda arguments.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class AdvertisingDigitalPricePartial : ComponentBase
{
    /// <summary>
    /// Constant inline SVG added as raw markup in the IAB cell of each row whose IsIAB is true.
    /// </summary>
    private const string IabCheckMark =
        "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" style=\"isolation:isolate\" viewBox=\"0 0 16 16\" width=\"16pt\" height=\"16pt\">" +
        "<defs><clipPath id=\"_clipPath_4y6Bup2U7FQL5hj2678dlaKMUWlXsJ6E\"><rect width=\"16\" height=\"16\"></rect></clipPath></defs>" +
        "<g clip-path=\"url(#_clipPath_4y6Bup2U7FQL5hj2678dlaKMUWlXsJ6E)\"><path d=\" M 15 1 L 4.5 11.5 L 1 8\" fill=\"none\" vector-effect=\"non-scaling-stroke\" stroke-width=\"1\" stroke=\"green\" stroke-linejoin=\"miter\" stroke-linecap=\"square\" stroke-miterlimit=\"3\"></path></g></svg>";

    [Parameter] public bool IsLoading { get; set; } = false;

    /// <summary>
    /// The alert is always hidden while loading. Otherwise it follows Model.AnyAdPriceGroups, and a
    /// null Model also hides it. Example: IsLoading false with no price groups gives false, so the
    /// alert shows.
    /// </summary>
    private bool RowStatusHidden
    {
        get
        {
            if (IsLoading)
                return true;

            return Model?.AnyAdPriceGroups ?? true;
        }
    }

    [Parameter]
    public DigitalAdvertisingPriceVM Model { get; set; } = new();

    private string? emptyRowStatus = "Information saknas";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per call site so Blazor's diffing matches the accordion and
        // alert across renders. The alert stays in the tree and is toggled through Hidden rather
        // than added and removed.
        builder.OpenComponent<Accordion>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderGroups);
        builder.CloseComponent();

        builder.OpenComponent<Alert>(2);
        builder.AddAttribute(3, "Hidden", RowStatusHidden);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, emptyRowStatus)));
        builder.CloseComponent();
    }

    private void RenderGroups(RenderTreeBuilder builder)
    {
        // Each RenderFragment gets its own builder, so numbering restarts at 0. The template turns
        // every group into a fragment that calls RenderGroup.
        builder.OpenComponent<Loop<DigitalAdPriceGroup>>(0);
        builder.AddAttribute(1, "Items", Model.AdPriceGroups);
        builder.AddAttribute(2, "Virtualize", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment<DigitalAdPriceGroup>)(group => groupBuilder => RenderGroup(groupBuilder, group)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps one group in a bordered row div holding an accordion item titled by the group. The
    /// item's body is a fragment that calls RenderTables for the same group.
    /// </summary>
    private static void RenderGroup(RenderTreeBuilder builder, DigitalAdPriceGroup group)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card--large-row border-top divider-light");
        builder.OpenComponent<AccordionItem>(2);
        builder.AddAttribute(3, "Title", group.Title);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(itemBuilder => RenderTables(itemBuilder, group)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private static void RenderTables(RenderTreeBuilder builder, DigitalAdPriceGroup group)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "layout-table pb-3 pr-4 pl-4");
        builder.OpenComponent<Loop<DigitalAdPriceTable>>(2);
        builder.AddAttribute(3, "Items", group.AdPriceTables);
        builder.AddAttribute(4, "Virtualize", true);
        builder.AddAttribute(5, "ChildContent", (RenderFragment<DigitalAdPriceTable>)(table => tableBuilder => RenderTable(tableBuilder, table)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private static void RenderTable(RenderTreeBuilder builder, DigitalAdPriceTable table)
    {
        // A table with no rows stays in the tree with Hidden = !table.AnyRows. SortingDefault
        // names the same "Price" key that the price column's head uses as its Field.
        builder.OpenComponent<Table<DigitalAdPriceTableRow>>(0);
        builder.AddAttribute(1, "Class", "table-fixed");
        builder.AddAttribute(2, "Items", table.AdPriceTableRows);
        builder.AddAttribute(3, "Hidden", !table.AnyRows);
        builder.AddAttribute(4, "SortingDefault", "Price");
        builder.AddAttribute(5, "HeadContent", (RenderFragment)RenderTableHead);
        builder.AddAttribute(6, "RowTemplate", (RenderFragment<DigitalAdPriceTableRow>)(row => rowBuilder => RenderTableRow(rowBuilder, row)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Four TableHead cells plus one empty td line up with the five TableData cells of
    /// RenderTableRow. Field keys are plain strings, not nameof, so renaming a row property does
    /// not update them.
    /// </summary>
    private static void RenderTableHead(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "role", "row");

        builder.OpenComponent<TableHead<DigitalAdPriceTableRow>>(2);
        builder.AddAttribute(3, "Title", "Format");
        builder.AddAttribute(4, "Field", "ShortName");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<DigitalAdPriceTableRow>>(5);
        builder.AddAttribute(6, "Title", "Format");
        builder.AddAttribute(7, "Field", "SortFormat");
        builder.CloseComponent();

        // This column has no Title; its head shows an image as raw markup instead.
        builder.OpenComponent<TableHead<DigitalAdPriceTableRow>>(8);
        builder.AddAttribute(9, "Field", "IsIAB");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<img src=\"img/IAB_bara_small.png\">")));
        builder.CloseComponent();

        builder.OpenComponent<TableHead<DigitalAdPriceTableRow>>(11);
        builder.AddAttribute(12, "Align", Align.Right);
        builder.AddAttribute(13, "Title", "Pris");
        builder.AddAttribute(14, "Field", "Price");
        builder.CloseComponent();

        builder.AddMarkupContent(15, "<td></td>");
        builder.CloseElement();
    }

    /// <summary>
    /// Cell order must match the head: short name, formatted format, IAB mark, price, then the
    /// alternative price under the blank head cell.
    /// </summary>
    private static void RenderTableRow(RenderTreeBuilder builder, DigitalAdPriceTableRow item)
    {
        builder.OpenComponent<TableData>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.ShortName)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.FormattedFormat)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(4);
        // When IsIAB is false the fragment adds nothing, so the cell is still rendered and the
        // columns stay aligned.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            if (item.IsIAB)
                content.AddMarkupContent(0, IabCheckMark);
        }));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(6);
        builder.AddAttribute(7, "Align", Align.Right);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.FormattedPrice)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(9);
        builder.AddAttribute(10, "Align", Align.Right);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.FormattedAltPrice)));
        builder.CloseComponent();
    }
}
