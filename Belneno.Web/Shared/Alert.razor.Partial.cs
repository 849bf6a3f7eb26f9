// Both Belneno.Web.Enums and Belneno.Web.Shared hold an Alert; where both are imported, Alert is this component.
global using Alert = Belneno.Web.Shared.Alert;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class Alert : CommonComponentBase
{
    /// <summary>
    /// Renders nothing at all when Hidden is set. Otherwise it renders a div with the base classes
    /// and styles, holding a Loading component followed by ChildContent, so the loading indicator
    /// always comes before the content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (!Hidden)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", ClassNames);
            __builder.AddAttribute(2, "style", StyleNames);
            __builder.OpenComponent<Loading>(3);
            __builder.AddAttribute(4, "IsLoading", IsLoading);
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n        ");
            __builder.AddContent(6, ChildContent);
            __builder.CloseElement();
        }
    }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Passed straight to the Loading component on each render. ChildContent is rendered whether or
    /// not this is true.
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }
}
