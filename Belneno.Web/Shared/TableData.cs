/*
 * Renders a table body cell with ChildContent, or nothing when Hidden is set. It adds the same
 * alignment class that headers use, taken from the class provider's TableHeadAlign and placed
 * ahead of the base classes.
 */
using Belneno.Web.Enums;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class TableData : CommonComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public Align Align { get; set; }

        [Parameter]
        public int? Colspan { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if(!Hidden)
            {
                __builder.OpenElement(0, "td");
                __builder.AddAttribute(1, "role", "cell");
                __builder.AddAttribute(2, "class", ClassNames);
                __builder.AddAttribute(3, "style", StyleNames);
                // A null Colspan makes Blazor omit the attribute, so the cell spans one column by
                // default.
                __builder.AddAttribute(4, "colspan", Colspan);
                __builder.AddContent(5, ChildContent);
                __builder.CloseElement();
            }
        }

        protected override void BuildClasses(IClassBuilder classBuilder)
        {
            classBuilder.Append(ClassProvider.TableHeadAlign(Align));

            base.BuildClasses(classBuilder);
        }
    }
}
