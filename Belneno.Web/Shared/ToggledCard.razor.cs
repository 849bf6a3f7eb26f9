/*
 * A card whose body can be collapsed. It cascades itself to its children, and a ToggledCardHeader
 * inside reads IsOpen and calls ToggleOpen with the opposite value. It starts open, and its
 * background and size classes are built the same way as for Card.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class ToggledCard : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Hidden)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "box-sizing " + ClassNames);
            builder.AddAttribute(2, "style", StyleNames);
            builder.OpenComponent<CascadingValue<ToggledCard>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(6, HeaderContent);
                // A closed card drops BodyContent from the render tree. Components in the body are
                // disposed on close and created anew on reopen, losing their state.
                if (IsOpen)
                {
                    builder2.AddContent(7, BodyContent);
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }


    [Parameter]
    public RenderFragment? HeaderContent { get; set; }

    [Parameter]
    public RenderFragment? BodyContent { get; set; }

    [Parameter]
    public Background Background { get; set; }

    [Parameter]
    public Size Size { get; set; }

    public bool IsOpen { get; private set; } = true;

    public void ToggleOpen(bool isOpen)
    {
        IsOpen = isOpen;
        // Needed because the call comes from a child's click handler, which re-renders only that
        // child. Without it, the card's body would not appear or disappear.
        StateHasChanged();
    }

    protected override void BuildClasses(IClassBuilder classBuilder)
    {
        classBuilder.AppendIf(Background != Background.None, ClassProvider.CardBackground(Background));
        classBuilder.Append(ClassProvider.CardSize(Size));
        base.BuildClasses(classBuilder);
    }
}
