/*
 * Renders one accordion section: a toggle button showing Title, followed by a content span. Both
 * are driven by whether the cascaded Accordion's SelectedTitle equals this item's Title. Clicking
 * the button passes the title to Accordion.SetSelected, which opens this item and closes any
 * other, or closes this item if it was already open.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class AccordionItem : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", ClassNames);
        builder.AddAttribute(2, "style", StyleNames);
        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "class", "toggle-btn info-toggle accordion " + (ActiveClass));
        builder.AddAttribute(5, "aria-pressed", IsVisible.ToLowerString());
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetSelected));
        builder.AddContent(7, Title);
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n    ");
        builder.OpenElement(9, "span");
        // Closed content stays in the render tree and is only hidden by display:none, so
        // components inside it keep their state across open and close.
        builder.AddAttribute(10, "style", ActiveStyle);
        builder.AddContent(11, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }


    [CascadingParameter]
    public Accordion Accordion { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string Title { get; set; }

    private void SetSelected() => this.Accordion.SetSelected(Title);
    private bool IsVisible
    {
        get
        {
            return this.Accordion.SelectedTitle == Title;
        }
    }
    private string? ActiveClass
    {
        get
        {
            if (!IsVisible)
            {
                return null;
            }
            else
            {
                return "active";
            }
        }
    }
    private string? ActiveStyle
    {
        get
        {
            if (!IsVisible)
            {
                return "display:none;";
            }
            else
            {
                return "display:block;";
            }
        }
    }
}
