using MockData.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

/// <summary>
/// Dialog around ChildContent, hidden until Show; opened and closed by the page's showModal and
/// closeModal functions through its own random id.
/// </summary>
[Authorize]
public class Modal : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public bool IsLoading { get; set; }

    private readonly string ModalId = MockHelpers.GetRandomString();

    public async Task Show() => await JSRuntime.InvokeVoidAsync("showModal", ModalId);
    public async Task Close() => await JSRuntime.InvokeVoidAsync("closeModal", ModalId);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal");
        builder.AddAttribute(2, "id", ModalId);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "modal-inner-block relative d-flex flex-column mt-4 mr-auto mb-4 ml-auto");
        if (IsLoading)
        {
            builder.AddMarkupContent(5, "<div class=\"modal-loading\"></div>");
        }
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "modal-content");
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "class", "text-btn modal-close");
        builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddContent(12, "Stäng");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
