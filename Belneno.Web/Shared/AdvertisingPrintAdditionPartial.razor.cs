/*
 * Renders print advertising additions as two tables inside one layout div, one for addition rows
 * and one for media text rows, followed by an alert for the empty state. BuildRenderTree passes
 * each Table its item list and a Hidden flag taken from the model's AnyRows or AnyMediaRows. Each
 * Table also gets a static head renderer and a row template that calls the matching static row
 * renderer. Each head's columns pair one to one with its row's cells: four for additions, two for
 * media.
 */
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class AdvertisingPrintAdditionPartial : ComponentBase
{
    [Parameter] public bool IsLoading { get; set; } = false;

    /// <summary>
    /// The alert is hidden while loading. Otherwise it is hidden when Model.AnyRows is true or
    /// Model is null. Only addition rows count here; AnyMediaRows is not read. Example: IsLoading
    /// false and AnyRows false give false, so the alert shows.
    /// </summary>
    private bool RowStatusHidden
    {
        get
        {
            if (IsLoading)
                return true;

            return Model?.AnyRows ?? true;
        }
    }

    /// <summary>
    /// Defaults to a new instance, so BuildRenderTree can read its row lists and flags before any
    /// value is passed in.
    /// </summary>
    [Parameter]
    public AdvertisingAdditionVM Model { get; set; } = new();

    private string? emptyRowStatus = "Information saknas";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "layout-table");

        // Both tables are always added and toggled through Hidden, so an empty list still yields a
        // Table instance. The inline bottom margin separates this table from the media table after
        // it.
        builder.OpenComponent<Table<AdvertisingAdditionTableRow>>(2);
        builder.AddAttribute(3, "Items", Model.AdAdditionTableRows);
        builder.AddAttribute(4, "Hidden", !Model.AnyRows);
        builder.AddAttribute(5, "Style", "margin-bottom: 50px;");
        builder.AddAttribute(6, "HeadContent", (RenderFragment)RenderAdditionHead);
        builder.AddAttribute(7, "RowTemplate", (RenderFragment<AdvertisingAdditionTableRow>)(row => rowBuilder => RenderAdditionRow(rowBuilder, row)));
        builder.CloseComponent();

        // Its Hidden flag uses AnyMediaRows, independent of the addition table above, so either
        // table can show alone.
        builder.OpenComponent<Table<AdvertisingAdditionMediaTableRow>>(8);
        builder.AddAttribute(9, "Items", Model.AdAdditionMediaTableRows);
        builder.AddAttribute(10, "Hidden", !Model.AnyMediaRows);
        builder.AddAttribute(11, "HeadContent", (RenderFragment)RenderMediaHead);
        builder.AddAttribute(12, "RowTemplate", (RenderFragment<AdvertisingAdditionMediaTableRow>)(row => rowBuilder => RenderMediaRow(rowBuilder, row)));
        builder.CloseComponent();

        builder.CloseElement();

        // The alert sits outside the layout div, and its sequence numbers continue from 13 after
        // the div's last number.
        builder.OpenComponent<Alert>(13);
        builder.AddAttribute(14, "Hidden", RowStatusHidden);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, emptyRowStatus)));
        builder.CloseComponent();
    }

    /// <summary>
    /// The Field keys equal the property names RenderAdditionRow reads, in the same order, so a
    /// column added here needs a matching cell there.
    /// </summary>
    private static void RenderAdditionHead(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "role", "row");

        builder.OpenComponent<TableHead<AdvertisingAdditionTableRow>>(2);
        builder.AddAttribute(3, "Title", "Typ");
        builder.AddAttribute(4, "Field", "AdditionType");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<AdvertisingAdditionTableRow>>(5);
        builder.AddAttribute(6, "Title", "Placering");
        builder.AddAttribute(7, "Field", "MediaPosition");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<AdvertisingAdditionTableRow>>(8);
        builder.AddAttribute(9, "Title", "Volymtillägg");
        builder.AddAttribute(10, "Field", "Volume");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<AdvertisingAdditionTableRow>>(11);
        builder.AddAttribute(12, "Title", "Övrig information");
        builder.AddAttribute(13, "Field", "Information");
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Each cell gets its own fragment, so each inner AddContent starts again at sequence 0.
    /// </summary>
    private static void RenderAdditionRow(RenderTreeBuilder builder, AdvertisingAdditionTableRow item)
    {
        builder.OpenComponent<TableData>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.AdditionType)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.MediaPosition)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.Volume)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.Information)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Two columns, paired with the two cells RenderMediaRow emits for each media row.
    /// </summary>
    private static void RenderMediaHead(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "role", "row");

        builder.OpenComponent<TableHead<AdvertisingAdditionMediaTableRow>>(2);
        builder.AddAttribute(3, "Title", "Typ");
        builder.AddAttribute(4, "Field", "TextTypeName");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<AdvertisingAdditionMediaTableRow>>(5);
        builder.AddAttribute(6, "Title", "Text");
        builder.AddAttribute(7, "Field", "Text");
        builder.CloseComponent();

        builder.CloseElement();
    }

    private static void RenderMediaRow(RenderTreeBuilder builder, AdvertisingAdditionMediaTableRow item)
    {
        builder.OpenComponent<TableData>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.TextTypeName)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.Text)));
        builder.CloseComponent();
    }
}
