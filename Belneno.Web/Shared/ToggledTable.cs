/*
 * Renders a plain table inside a layout-table wrapper, with HeaderContent in the thead and
 * BodyContent in the tbody. Unlike Table, it holds no rows, sorting or empty state, so the caller
 * supplies all rows.
 */
using Belneno.Web.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class ToggledTable : CommonComponentBase
    {
        [Parameter]
        public RenderFragment HeaderContent { get; set; }

        [Parameter]
        public RenderFragment BodyContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // Only the outer div takes the inherited class and style names. The layout-table
            // wrapper and the table element keep fixed markup.
            __builder.AddAttribute(1, "class", ClassNames);
            __builder.AddAttribute(2, "style", StyleNames);
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "layout-table");
            __builder.OpenElement(5, "table");
            __builder.AddAttribute(6, "role", "table");
            __builder.OpenElement(7, "thead");
            __builder.AddAttribute(8, "role", "rowgroup");
            __builder.AddContent(9, HeaderContent);
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n            ");
            __builder.OpenElement(11, "tbody");
            __builder.AddAttribute(12, "role", "rowgroup");
            __builder.AddContent(13, BodyContent);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
