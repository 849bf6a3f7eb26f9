/*
 * Shows TogglingContent at all times and RowContent only while IsOpen is true. It cascades itself
 * so that descendants can call ToggleOpen to show or hide the rows.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class ToggledTableArea : ComponentBase
    {
        [Parameter]
        public RenderFragment TogglingContent { get; set; }

        [Parameter]
        public RenderFragment RowContent { get; set; }

        /// <summary>
        /// Starts true, so the rows show until a descendant closes the area.
        /// </summary>
        public bool IsOpen { get; private set; } = true;

        public void ToggleOpen(bool isOpen)
        {
            IsOpen = isOpen;
            // A call from a descendant's event handler re-renders only that descendant, so this
            // area must request its own render to add or drop RowContent.
            StateHasChanged();
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<CascadingValue<ToggledTableArea>>(0);
            __builder.AddAttribute(1, "Value", this);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(3, TogglingContent);

                if (IsOpen)
                {
                    __builder2.AddContent(4, RowContent);
                }
            }));
            __builder.CloseComponent();
        }
    }
}
