/*
 * Renders an overview card holding an audit table built from the model's groups, columns and rows.
 * The table head has two rows. The first holds group titles, each spanning several columns. The
 * second holds one title per column with its source, led by a first-column heading chosen from the
 * current URL. Each body row shows a media name, as a link when it has an Href, followed by its
 * cells in order.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class BaseBasicsOverviewPartial : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    /// <summary>
    /// Initialised with default!, so the parent must supply it; rendering dereferences it
    /// unconditionally.
    /// </summary>
    [Parameter]
    public BaseBasicsVM Model { get; set; } = default!;
    [Parameter]
    public bool IsLoading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "mt-5 mr-3 mb-5 ml-3");
        // The card stays visible while loading, so the header's loading indicator shows before any
        // rows exist.
        builder.AddAttribute(4, "Hidden", isAuditTableHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(0);
            card.AddAttribute(1, "Class", "d-flex justify-content-between");
            card.AddAttribute(2, "ChildContent", (RenderFragment)RenderHeader);
            card.CloseComponent();
            card.OpenComponent<CardBody>(3);
            card.AddAttribute(4, "Class", "layout-table");
            card.AddAttribute(5, "ChildContent", (RenderFragment)RenderAuditTable);
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header--right d-flex");
        builder.AddContent(2, "Översikt ");
        builder.OpenComponent<Loading>(3);
        builder.AddAttribute(4, "IsLoading", IsLoading);
        builder.AddAttribute(5, "Class", "ml-3");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "header--right");
        builder.OpenComponent<Info>(8);
        // Info is rendered here with no TextTemplate.
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderAuditTable(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "table");
        builder.AddAttribute(1, "role", "table");

        builder.OpenElement(2, "thead");
        builder.AddAttribute(3, "role", "rowgroup");

        builder.OpenElement(4, "tr");
        builder.AddAttribute(5, "role", "row");
        // An empty corner cell sits above the media-name column, so the group titles line up over
        // the data columns.
        builder.AddMarkupContent(6, "<th role=\"columnheader\"></th>");
        builder.OpenComponent<Loop<AuditTableGroup>>(7);
        builder.AddAttribute(8, "Items", Model.AuditTableGroups);
        builder.AddAttribute(9, "ChildContent", (RenderFragment<AuditTableGroup>)(group => th =>
        {
            th.OpenElement(0, "th");
            th.AddAttribute(1, "role", "columnheader");
            th.AddAttribute(2, "class", "text-right");
            // Colspan lets one group title cover several of the column headers in the second
            // header row.
            th.AddAttribute(3, "colspan", group.Colspan);
            th.OpenElement(4, "span");
            th.AddContent(5, group.Title);
            th.CloseElement();
            th.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(10, "tr");
        builder.AddAttribute(11, "role", "row");
        builder.OpenElement(12, "th");
        builder.AddAttribute(13, "role", "columnheader");
        builder.AddAttribute(14, "class", "text-left");
        builder.OpenElement(15, "span");
        // This is null for unrecognised paths, which leaves the heading cell empty.
        builder.AddContent(16, overviewMediaType);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<Loop<AuditTableColumn>>(17);
        builder.AddAttribute(18, "Items", Model.AuditTableColumns);
        builder.AddAttribute(19, "ChildContent", (RenderFragment<AuditTableColumn>)(column => th =>
        {
            th.OpenElement(0, "th");
            th.AddAttribute(1, "role", "columnheader");
            th.AddAttribute(2, "class", "text-right");
            th.OpenElement(3, "span");
            th.AddContent(4, column.Label);
            th.AddContent(5, " ");
            th.OpenElement(6, "span");
            th.AddAttribute(7, "class", "source");
            th.AddContent(8, column.Source);
            th.CloseElement();
            th.CloseElement();
            th.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(20, "tbody");
        builder.AddAttribute(21, "role", "rowgroup");
        builder.OpenComponent<Loop<AuditTableRow>>(22);
        builder.AddAttribute(23, "Items", Model.AuditTableRows);
        // Each row goes to a static helper because rendering a row needs no component state.
        builder.AddAttribute(24, "ChildContent", (RenderFragment<AuditTableRow>)(row => tr => RenderAuditRow(tr, row)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private static void RenderAuditRow(RenderTreeBuilder builder, AuditTableRow row)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "role", "row");

        builder.OpenElement(2, "td");
        builder.AddAttribute(3, "role", "cell");
        // Both null and empty Href fall back to plain text, so rows without a target are not
        // links.
        if (string.IsNullOrEmpty(row.Href))
        {
            builder.AddContent(4, row.MediaName);
        }
        else
        {
            builder.OpenElement(5, "a");
            builder.AddAttribute(6, "class", "link-btn");
            builder.AddAttribute(7, "href", row.Href);
            builder.AddContent(8, row.MediaName);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenComponent<Loop<AuditTableCell>>(9);
        builder.AddAttribute(10, "Items", row.AuditCells);
        // Cells follow the order of AuditCells, and each one is right-aligned.
        builder.AddAttribute(11, "ChildContent", (RenderFragment<AuditTableCell>)(cell => td =>
        {
            td.OpenElement(0, "td");
            td.AddAttribute(1, "role", "cell");
            td.AddAttribute(2, "class", "text-right");
            td.AddContent(3, cell.Text);
            td.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Hidden only once loading has finished and AnyAuditTableRows is false.
    /// </summary>
    private bool isAuditTableHidden => !IsLoading && !Model!.AnyAuditTableRows;
    /// <summary>
    /// Maps the first path segment to the media-name column heading. For example, a path starting
    /// with owner gives "Mediehus", while package, package-network and total-digital all give
    /// "Namn". A null from Paths() or an unmatched segment reaches the discard arm and returns
    /// null.
    /// </summary>
    private string? overviewMediaType
    {
        get
        {
            return NavigationManager
                .Paths()
                ?.FirstOrDefault() switch
            {
                "media-house" => "Varumärken och paket/nätverk",
                "owner" => "Mediehus",
                "package" => "Namn",
                "package-network" => "Namn",
                "total-digital" => "Namn",
                _ => null
            };
        }
    }
}
