/*
 * A self-contained collapsible section. A header button toggles a private flag that drives both
 * the button's active class and whether the content div is shown. It has no cascading parameter,
 * so it does not share ToggledCard's state, and it starts open.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class ToggledCardSection : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "card--large-header collapsible " + (IsOpenClass));
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleOpen));
        builder.AddContent(3, Title);
        builder.CloseElement();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "card--large-content");
        // Closed content stays in the tree and is only hidden by display:none, so child components
        // keep their state.
        builder.AddAttribute(7, "style", IsOpenStyle);
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
    }


    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string Title { get; set; }

    private bool isOpen = true;
    private void ToggleOpen()
    {
        // No StateHasChanged is needed here. The click callback is created with this component as
        // its receiver, so Blazor re-renders the component after the handler returns.
        isOpen = !isOpen;
    }
    private string? IsOpenClass
    {
        get
        {
            if (!isOpen)
            {
                return null;
            }
            else
            {
                return "active";
            }
        }
    }
    private string? IsOpenStyle
    {
        get
        {
            if (!isOpen)
            {
                return "display:none";
            }
            else
            {
                return "display:block";
            }
        }
    }
}
