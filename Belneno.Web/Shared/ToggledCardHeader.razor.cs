/*
 * Renders the clickable header of a ToggledCard: a button showing Title. Clicking it flips the
 * enclosing card's IsOpen, and the button carries the active class while the card is open.
 */
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class ToggledCardHeader : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "card--large-header collapsible " + (IsOpenClass) + " " + ClassNames);
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleOpen));
        builder.AddContent(3, Title);
        builder.CloseElement();
    }
    

    /// <summary>
    /// Must come from an enclosing ToggledCard, because ToggleOpen and IsOpenClass dereference it
    /// without a null check.
    /// </summary>
    [CascadingParameter]
    private ToggledCard? CardContainer { get; set; }


    [Parameter]
    public string Title { get; set; }

    private void ToggleOpen()
    {
        // Reads the current state and passes its negation, since the card's ToggleOpen sets a
        // value rather than flipping it.
        var isOpen = !CardContainer.IsOpen;
        CardContainer.ToggleOpen(isOpen);
    }
    private string? IsOpenClass
    {
        get
        {
            if (!CardContainer.IsOpen)
            {
                return null;
            }
            else
            {
                return "active";
            }
        }
    }
}
