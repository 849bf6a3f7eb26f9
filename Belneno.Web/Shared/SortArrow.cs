/*
 * Draws a small SVG triangle used as a sort indicator. It points down when IsDecending is set and
 * up otherwise, and it is hidden rather than removed when IsActive is false.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class SortArrow : ComponentBase
    {
        [Parameter]
        public bool IsActive { get; set; }

        [Parameter]
        public bool IsDecending { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "svg");
            __builder.AddAttribute(1, "width", "11px");
            __builder.AddAttribute(2, "height", "5px");
            __builder.AddAttribute(3, "viewBox", "0 0 10 5");
            __builder.AddAttribute(4, "style", IsArrowVisibleStyle);
            if (IsDecending)
            {
                __builder.AddMarkupContent(5, "<polygon id=\"Path\" fill=\"#162D35\" points=\"0 0 10 0 5 5\"></polygon>");
            }
            else
            {
                __builder.AddMarkupContent(6, "<polygon fill=\"#162D35\" points=\"5 0 10 5 0 5\"></polygon>");
            }
            __builder.CloseElement();
        }

        public string IsArrowVisibleStyle
        {
            get
            {
                // visibility:hidden keeps the arrow's 11 by 5 pixel space in the layout, so header
                // text does not shift when a column becomes active.
                return IsActive ? @"visibility:visible" : "visibility:hidden";
            }
        }
    }
}
