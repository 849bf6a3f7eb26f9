/*
 * Renders the advertising supplements of a print media as a five-column table, followed by an
 * alert for when there is nothing to show. BuildRenderTree passes Model.AdSupplementTableRows to a
 * generic Table, builds the header row from AddHead and each body row from AddCell, and both
 * helpers use three sequence numbers per call. The table is hidden when Model.AnyRows is false,
 * and the alert's visibility comes from RowStatusHidden, which also takes IsLoading into account.
 */
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Partial for showing ad supplements for a print media.
/// </summary>
[Authorize]
public class AdvertisingPrintSupplementPartial : ComponentBase
{
    /// <summary>
    /// Viewmodel for advertising supplements.
    /// </summary>
    [Parameter]
    public AdvertisingSupplementVM Model { get; set; } = new AdvertisingSupplementVM();

    /// <summary>
    /// If parialview is loading status
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Text shown inside the alert when the model has no rows.
    /// </summary>
    string emptyRowStatus = "Information saknas";

    /// <summary>
    /// Row status is not visible if loading or any rows exists.
    /// </summary>
    bool RowStatusHidden
    {
        get
        {
            // A null Model counts as having rows, so the alert stays hidden. While loading, the
            // alert is hidden whatever the rows are.
            return IsLoading || (Model?.AnyRows ?? true);
        }
    }

    /// <summary>
    /// Renders the supplement table followed by the empty-row status.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "layout-table");
        builder.OpenComponent<Table<AdvertisingSupplementTableRow>>(2);
        builder.AddAttribute(3, "Items", Model.AdSupplementTableRows);
        // The table and the alert use opposite tests of AnyRows. When not loading, exactly one of
        // them is visible.
        builder.AddAttribute(4, "Hidden", !Model.AnyRows);
        builder.AddAttribute(5, "HeadContent", (RenderFragment)(head =>
        {
            head.OpenElement(6, "tr");
            head.AddAttribute(7, "role", "row");
            // Each column uses four sequence numbers: three for AddHead (8, 9, 10) and one for the
            // whitespace markup (11). The next column therefore starts at 12.
            AddHead(head, 8, "Format", "PaperTypeName");
            head.AddMarkupContent(11, "\r\n                ");
            AddHead(head, 12, "Typ", "SupplementTypeName");
            head.AddMarkupContent(15, "\r\n                ");
            AddHead(head, 16, "Pris", "Price");
            head.AddMarkupContent(19, "\r\n                ");
            AddHead(head, 20, "Information", "Text");
            head.AddMarkupContent(23, "\r\n                ");
            AddHead(head, 24, "Bilagans maxvikt", "MaxWeight");
            head.CloseElement();
        }));
        // The template is called once per item, and its cells must stay in the same order as the
        // head columns above.
        builder.AddAttribute(27, "RowTemplate", (RenderFragment<AdvertisingSupplementTableRow>)(item => row =>
        {
            AddCell(row, 28, item.PaperTypeName);
            row.AddMarkupContent(31, "\r\n            ");
            AddCell(row, 32, item.SupplementTypeName);
            row.AddMarkupContent(35, "\r\n            ");
            // Price is passed as object, and AddContent renders its string form.
            AddCell(row, 36, item.Price);
            row.AddMarkupContent(39, "\r\n            ");
            AddCell(row, 40, item.Text);
            row.AddMarkupContent(43, "\r\n            ");
            AddCell(row, 44, item.FormattedMaxWeight);
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(47, "\r\n");
        builder.OpenComponent<Alert>(48);
        builder.AddAttribute(49, "Hidden", RowStatusHidden);
        builder.AddAttribute(50, "ChildContent", (RenderFragment)(alert => alert.AddContent(51, emptyRowStatus)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a sortable column head, using three sequence numbers.
    /// </summary>
    private static void AddHead(RenderTreeBuilder builder, int sequence, string title, string field)
    {
        // The base sequence is a literal at each call site, so the numbers stay stable between
        // renders and the diff can match frames.
        builder.OpenComponent<TableHead<AdvertisingSupplementTableRow>>(sequence);
        builder.AddAttribute(sequence + 1, "Title", title);
        builder.AddAttribute(sequence + 2, "Field", field);
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a table cell with the given content, using three sequence numbers.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, object content)
    {
        builder.OpenComponent<TableData>(sequence);
        // sequence + 2 is used inside the child fragment's own builder, and the lambda captures
        // both sequence and content.
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, content)));
        builder.CloseComponent();
    }
}
