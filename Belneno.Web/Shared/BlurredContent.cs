/*
 * Wraps whatever child content the caller supplies in one div with the blurred-content class, so
 * styling tied to that class applies to all of it; the component requires an authorized user and
 * renders nothing else.
 */
using Belneno.Shared.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Linq.Expressions;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class BlurredContent: CommonComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "blurred-content");
            __builder.AddAttribute(2, "b-hw4c1flgl7");
            __builder.AddContent(3, ChildContent);
            __builder.CloseElement();
        }
    }
}
