/*
 * Renders a div holding ChildContent. When placed inside a Card, it adds the body class that
 * matches that card's Size; outside a Card it gets only the base classes.
 */
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class CardBody : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Hidden)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ClassNames);
            builder.AddAttribute(2, "style", StyleNames);
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }


    /// <summary>
    /// Null when no Card encloses this component, which is why BuildClasses checks it before
    /// reading Size.
    /// </summary>
    [CascadingParameter]
    private Card? CardContainer { get; set; }


    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildClasses(IClassBuilder classBuilder)
    {
        if (CardContainer != null)
        {
            classBuilder.Append(ClassProvider.CardBodySize(CardContainer.Size));
        }
        base.BuildClasses(classBuilder);
    }
}
