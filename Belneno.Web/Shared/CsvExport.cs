/*
 * Renders three export buttons for a supplier page. A click builds one export request from a fresh
 * default query, sends it through PodService and passes any returned file to the browser download
 * interop. isLoading disables all three buttons while a request is running.
 */
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Web.Models.Queries;
using Belneno.Web.Services;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

/// <summary>
/// The supplier page's CSV export: the chosen weeks ("Filtrerade"), all weeks ("Alla"), or the
/// supplier's weekly totals without its podcasts ("Total").
/// </summary>
public class CsvExport : ComponentBase
{
    [Inject] public IPodService PodService { get; set; } = default!;
    [Inject] public IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>The supplier's id.</summary>
    [Parameter] public Guid Id { get; set; }

    /// <summary>The page's week and year range.</summary>
    [Parameter] public FilterRadio Filter { get; set; } = default!;

    private bool isLoading;

    private async Task Export(bool isFiltered, ExportAggregates aggregate)
    {
        isLoading = true;
        // Starting from the default query means any field not set below keeps its default value.
        var request = new PodFilterQuery().ToApiModel();
        request.SupplierId = Id;
        request.ExportAggregate = aggregate;
        // The Alla and Total buttons skip this block, so the week and year fields keep the default
        // query's values.
        if (isFiltered)
        {
            request.FromWeek = Filter.FromWeek;
            request.ToWeek = Filter.ToWeek;
            request.FromYear = Filter.FromYear;
            request.ToYear = Filter.ToYear;
        }

        // When no file comes back, nothing is downloaded.
        var file = await PodService.Export(request);
        if (file is not null)
        {
            await JSRuntime.Download(file);
        }
        // Blazor re-renders after the click handler's task completes, so the buttons are enabled
        // again once this line runs.
        isLoading = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "csv-export d-flex align-items-center ml-3");
        builder.AddMarkupContent(2, "<span class=\"info-text align-self-center mr-2\">Exportera</span>");
        RenderButton(builder, 3, "Filtrerade", true, ExportAggregates.None);
        RenderButton(builder, 4, "Alla", false, ExportAggregates.None);
        RenderButton(builder, 5, "Total", false, ExportAggregates.Supplier);
        builder.CloseElement();
    }

    private void RenderButton(RenderTreeBuilder builder, int sequence, string text, bool isFiltered, ExportAggregates aggregate)
    {
        // Putting each button in its own region lets the three buttons reuse sequence numbers 0 to
        // 5 while the renderer can still tell them apart.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "text-btn export mr-2");
        builder.AddAttribute(3, "disabled", isLoading);
        // The lambda captures this button's own isFiltered and aggregate values.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Export(isFiltered, aggregate)));
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseRegion();
    }
}
