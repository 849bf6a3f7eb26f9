/*
 * Draws one SVG path for a map region. Its fill colour comes from the region model, and the "on"
 * class is set while the region is selected.
 */
using Belneno.Web.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

[Authorize]
public class HeatmapNode : ComponentBase
{
    [Parameter] public HeatmapNodeModel Region { get; set; }
    [Parameter] public bool IsSelected { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// A null value makes Blazor omit the class attribute, so an unselected path carries no class
    /// at all.
    /// </summary>
    private string RegionSelectedClass => IsSelected ? "on" : null;
    /// <summary>
    /// For example, a ColorValue of "#336699" gives "fill:#336699;". Region must be non-null before
    /// rendering.
    /// </summary>
    private string RegionCoverageStyle => $"fill:{Region.ColorValue};";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "path");
        builder.AddAttribute(1, "id", "municipality-" + Region.Code);
        builder.AddAttribute(2, "class", RegionSelectedClass);
        builder.AddAttribute(3, "style", RegionCoverageStyle);
        builder.AddAttribute(4, "d", Region.Path);
        builder.AddAttribute(5, "data-label", Region.Name);
        builder.AddAttribute(6, "data-value", Region.FormattedValue);
        builder.CloseElement();
    }
}
