using Belneno.Web.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

/// <summary>Region specific map partial</summary>
[Authorize]
public class RegionMapNode : ComponentBase
{
    #region Injections
    /// <summary>JSRuntime</summary>
    [Inject] private IJSRuntime JSRuntime { get; set; }
    #endregion

    #region Parameters
    /// <summary>EventCallback with Key/Value pair for Name/Code of the Region selected</summary>
    [Parameter] public EventCallback<KeyValuePair<string, string>> OnSelectedChanged { get; set; }
    /// <summary>Region data</summary>
    [Parameter] public RegionData Region { get; set; }
    /// <summary>Is Region selected?</summary>
    [Parameter] public bool IsSelected { get; set; }
    /// <summary>Is Region disabled?</summary>
    [Parameter] public bool IsDisabled { get; set; }
    #endregion

    #region Private properties
    /// <summary>Select Region CSS</summary>
    private string RegionSelectedStyle => IsSelected ? "on" : null;
    #endregion

    #region Rendering
    /// <summary>Renders the region as a clickable SVG path</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "path");
        // The region code is used for both the id and the class, so the map's CSS can style each
        // region individually.
        builder.AddAttribute(1, "id", "aReg-" + Region.Code);
        // When the region is not selected, RegionSelectedStyle is null and the class ends with a
        // trailing space.
        builder.AddAttribute(2, "class", "aReg-" + Region.Code + " " + RegionSelectedStyle);
        builder.AddAttribute(3, "d", Region.Path);
        builder.AddAttribute(4, "data-label", Region.Name);
        // Clicks always reach OnSelect; the disabled check happens there rather than by leaving
        // out the handler.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSelect));
        builder.CloseElement();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// The callback is invoked with a key/value pair of this region's name and code.
    /// </summary>
    private void OnSelect()
    {
        if (!IsDisabled)
        {
            // The returned task is not awaited.
            OnSelectedChanged.InvokeAsync(new KeyValuePair<string, string>(Region.Name, Region.Code));
        }
    }
    #endregion
}
