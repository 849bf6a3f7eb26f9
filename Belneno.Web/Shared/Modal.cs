/*
 * Renders a dialog shell that holds ChildContent and a close button. It is opened and closed
 * through the page's showModal and closeModal JavaScript functions, called with the element's id.
 * The id comes from MockHelpers.GetRandomString once per instance and stays the same on every
 * render. Show and Close therefore always address the element this instance rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MockData.Utilities;

namespace Belneno.Web.Shared;

/// <summary>Dialog around ChildContent, opened and closed by id through showModal/closeModal like CalculateModal.</summary>
public class Modal : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public bool IsLoading { get; set; }
    private readonly string ModalId = MockHelpers.GetRandomString();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal");
        builder.AddAttribute(2, "id", ModalId);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "modal-inner-block relative d-flex flex-column mt-4 mr-auto mb-4 ml-auto");
        // While IsLoading is true, an overlay element is added ahead of the close button.
        if (IsLoading)
        {
            builder.AddMarkupContent(5, "<div class=\"modal-loading\"></div>");
        }
        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "class", "text-btn modal-close");
        // The close button goes through the same closeModal call as the public Close method.
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddContent(9, "Stäng");
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "modal-content");
        // ChildContent is rendered inside the dialog even while it is closed, so the content's own
        // components exist before Show is called.
        builder.AddContent(12, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    public async Task Show() => await JSRuntime.InvokeVoidAsync("showModal", ModalId);

    public async Task Close() => await JSRuntime.InvokeVoidAsync("closeModal", ModalId);
}
