/*
 * Renders a sortable column header inside a Table, which it reaches through the cascaded
 * Table<TItem> value. Clicking the header button calls SortTable with Field. The arrow reflects
 * the table's sort state: it shows when this header's Field is the sorted column or while the
 * pointer is over the button. It points up for ascending and down otherwise. A header without a
 * Field does nothing on click and never counts as active.
 */
using Belneno.Web.Enums;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class TableHead<TItem> : CommonComponentBase 
    {
        [CascadingParameter]
        private Table<TItem> Table { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Tooltip { get; set; }

        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public int? Colspan { get; set; }

        [Parameter]
        public Align Align { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private bool IsHovering { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if(!Hidden)
            {
                __builder.OpenElement(0, "th");
                __builder.AddAttribute(1, "role", "columnheader");
                __builder.AddAttribute(2, "class", ClassNames);
                __builder.AddAttribute(3, "style", StyleNames);
                // The splat comes after class and style, so same-named entries in
                // AdditionalAttributes replace them. The title and colspan added later in turn
                // replace any such entries.
                __builder.AddMultipleAttributes(4, AdditionalAttributes);
                __builder.AddAttribute(5, "title", Tooltip);
                __builder.AddAttribute(6, "colspan", Colspan);
                __builder.OpenElement(7, "button");
                __builder.AddAttribute(8, "class", "col-head");
                // SortTable calls StateHasChanged on the table, and this header re-renders after
                // its own handler, so its arrow picks up the new state.
                __builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { if(Field != null) Table.SortTable(Field); }));
                // Hover affects only visibility. A hovered header that is not sorted shows the
                // down arrow, because IsAscending is false for it.
                __builder.AddAttribute(10, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleMouseOver()));
                __builder.AddAttribute(11, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleMouseOut()));
                __builder.OpenElement(12, "span");
                __builder.AddAttribute(13, "class", "d-flex align-items-center");
                __builder.OpenElement(14, "span");
                __builder.AddContent(15, Title);
                __builder.CloseElement();
                __builder.AddMarkupContent(16, "\r\n                ");
                __builder.AddContent(17, ChildContent);
                __builder.AddMarkupContent(18, "\r\n                ");
                __builder.OpenElement(19, "svg");
                __builder.AddAttribute(20, "width", "11px");
                __builder.AddAttribute(21, "height", "5px");
                __builder.AddAttribute(22, "viewBox", "0 0 10 5");
                __builder.AddAttribute(23, "style", IsArrowVisibleStyle);
                if(IsAscending)
                {
                    __builder.AddMarkupContent(24, "<polygon fill=\"#162D35\" points=\"5 0 10 5 0 5\"></polygon>");
                }
                else
                {
                    __builder.AddMarkupContent(25, "<polygon id=\"Path\" fill=\"#162D35\" points=\"0 0 10 0 5 5\"></polygon>");
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        protected override void BuildClasses(IClassBuilder classBuilder)
        {
            classBuilder.Append(ClassProvider.TableHeadAlign(Align));

            base.BuildClasses(classBuilder);
        }

        private string IsArrowVisibleStyle
        {
            get
            {
                return IsActive || IsHovering ? @"visibility:visible" : "visibility:hidden";
            }
        }

        private bool IsAscending
        {
            get
            {
                // True only for the active header whose table is sorted ascending. A missing table
                // also yields false.
                return IsActive ? Table?.IsSortedAscending ?? false : false;
            }
        }

        private bool IsActive
        {
            get
            {
                // A header with no Field is never the sorted column.
                return Field != null && Field == Table?.CurrentSortColumn;
            }
        }

        private void HandleMouseOver()
        {
            // Each mouse event arrives through an EventCallback with this as receiver, so the
            // header re-renders and the arrow appears or hides.
            IsHovering = true;
        }

        private void HandleMouseOut()
        {
            IsHovering = false;
        }
    }
}
