/*
 * Renders a div whose classes always include box-sizing plus the background, size and base
 * classes, and renders nothing when Hidden is set. The card cascades itself so that CardHeader,
 * CardBody and CardFooter inside it can read its Size.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class Card : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Hidden)
        {
            builder.OpenElement(0, "div");
            // The box-sizing class is prefixed literally, so it is present even when ClassNames is
            // empty.
            builder.AddAttribute(1, "class", "box-sizing " + ClassNames);
            builder.AddAttribute(2, "style", StyleNames);
            builder.OpenComponent<CascadingValue<Card>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(6, ChildContent);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }


    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public Background Background { get; set; }

    [Parameter]
    public Size Size { get; set; }

    protected override void BuildClasses(IClassBuilder classBuilder)
    {
        // The background class is added only when Background is not None. The size class is always
        // added, followed by the base classes.
        classBuilder.AppendIf(Background != Background.None, ClassProvider.CardBackground(Background));
        classBuilder.Append(ClassProvider.CardSize(Size));
        base.BuildClasses(classBuilder);
    }
}
