/*
 * Renders a clickable column header cell that is not bound to a Table: a click reports the
 * header's Title through Clicked and leaves any sorting to the parent. Alignment comes from the
 * Align parameter in two ways, as a CSS class from the class provider and, for right alignment
 * only, as an inline flex style on the inner span.
 */
using Belneno.Web.Enums;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class DetachedTableHead : CommonComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public bool IsActive { get; set; }

        [Parameter]
        public EventCallback<string> Clicked { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public Align Align { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "th");
            __builder.AddAttribute(1, "role", "columnheader");
            __builder.AddMultipleAttributes(2, AdditionalAttributes);
            // Attributes added after the AdditionalAttributes splat win over same-named entries in
            // it, so a caller cannot replace onclick, class or style here. The click always passes
            // Title to Clicked, not the mouse event args.
            __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Clicked.InvokeAsync(Title)));
            __builder.AddAttribute(4, "class", ClassNames);
            __builder.AddAttribute(5, "style", "cursor:pointer");
            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "style", ContentAlignmentStyle);
            __builder.OpenElement(8, "span");
            __builder.AddContent(9, Title);
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n        ");
            __builder.AddContent(11, ChildContent);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        protected override void BuildClasses(IClassBuilder classBuilder)
        {
            classBuilder.Append(ClassProvider.TableHeadAlign(Align));

            base.BuildClasses(classBuilder);
        }

        public string ContentAlignmentStyle
        {
            get
            {
                // Only Right yields a style. For any other Align the null value makes Blazor omit
                // the style attribute.
                return Align.Equals(Align.Right) ? "display:flex;justify-content:end;align-items:center" : null;
            }
        }
    }
}
