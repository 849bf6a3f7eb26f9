/*
 * Shows a modal with a progress indicator, an error message and a close button, opened and closed
 * through JavaScript functions keyed by a per-instance element id. A parent holding a reference
 * calls OpenAndTriggerRerender to refresh and show it. The close button calls CloseAndRoute, which
 * hides the modal through JavaScript and then reloads the app at the root path.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MockData.Utilities;

namespace Belneno.Web.Shared;

/// <summary>Modal component for initializing the search process</summary>
[Authorize]
public class ShortCalculateModal : ComponentBase
{
    #region Injection
    /// <summary>Localizer</summary>
    [Inject] IStringLocalizer<App> Localize { get; set; }
    /// <summary>NavigationManager</summary>
    [Inject] NavigationManager NavigationManager { get; set; }
    /// <summary>JSRuntime</summary>
    [Inject] private IJSRuntime JSRuntime { get; set; }
    #endregion

    #region Private properties
    /// <summary>
    /// Generated once per instance and used both as the div's id and as the argument to showModal
    /// and closeModal, so the JavaScript side can find this instance's element.
    /// </summary>
    private string ModalId = MockHelpers.GetRandomString();
    #endregion

    #region Parameters
    /// <summary>RenderFragment to render props in</summary>
    [Parameter] public RenderFragment ChildContent { get; set; }
    /// <summary>String of error to render</summary>
    [Parameter] public string SearchError { get; set; }
    #endregion

    #region Rendering
    /// <summary>Renders the progress indicator, the error text and the close button</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal");
        builder.AddAttribute(2, "id", ModalId);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "modal-inner-block calculate--info relaive d-flex flex-column mt-4 mr-auto mb-4 ml-auto");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "modal-content");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "no-card mr-3 ml-3");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "calculate--indicator d-flex flex-column align-items-center justify-content-center");
        builder.AddMarkupContent(11, "<div class=\"dot-flashing\"></div>\r\n                    ");
        builder.AddMarkupContent(12, "<span class=\"label mt-3\">Uppdaterar</span>\r\n                    ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "mt-4");
        // The hidden attribute is emitted only when the value is true, so a null or empty
        // SearchError hides this div together with the close button nested inside it, while the
        // indicator and label above stay visible.
        builder.AddAttribute(15, "hidden", string.IsNullOrEmpty(SearchError));
        builder.AddContent(16, SearchError);
        builder.AddMarkupContent(17, "\r\n                        ");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "text-btn calculate--cancel");
        builder.AddAttribute(20, "aria-pressed", "false");
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAndRoute));
        builder.AddMarkupContent(22, "Stäng");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion

    #region Public methods
    /// <summary>Async method to show modal, force rerender of and trigger open</summary>
    public async Task OpenAndTriggerRerender()
    {
        // Requests a rerender first so the modal's markup reflects the current SearchError before
        // the JavaScript show call.
        StateHasChanged();
        await Show();
    }
    /// <summary>Async method to close and route to landing page</summary>
    public async Task CloseAndRoute()
    {
        await Close();
        // forceLoad true makes the browser do a full page load of the root path instead of
        // client-side routing, discarding in-memory app state; the modal is closed before this.
        NavigationManager.NavigateTo("/", true);
    }
    /// <summary>Async method to open modal</summary>
    public async Task Show()
    {
        // Show and Close both depend on global JavaScript functions, showModal and closeModal,
        // that take the element id.
        await JSRuntime.InvokeVoidAsync("showModal", ModalId);
    }
    /// <summary>Async method to close modal</summary>
    public async Task Close()
    {
        await JSRuntime.InvokeVoidAsync("closeModal", ModalId);
    }
    #endregion
}
