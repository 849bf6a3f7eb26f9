/*
 * Renders a collapsible sidebar section whose header button shows the description of its Type and
 * whose body holds ChildContent. The open state lives in the isOpen field. It is persisted through
 * IStorageHandler in the AppConfig dictionary under the Type name, stored as "isOpen" or
 * "!isOpen". OnInitializedAsync restores the state before the first use, and ToggleOpen flips and
 * saves it on each click. A disabled section always renders closed, whatever isOpen holds.
 */
using Belneno.Shared.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class SidebarSection : ComponentBase
    {
        [Inject]
        private IStorageHandler StorageHandler { get; set; }

        private bool isOpen;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public BaseSideFilterSectionTypes Type { get; set; }

        [Parameter]
        public bool IsActive { get; set; }

        [Parameter]
        public bool IsDisabled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "sidebar--selection");
            __builder.OpenElement(2, "button");
            __builder.AddAttribute(3, "class", "sidebar--header collapsible " + IsOpenClass);
            __builder.AddAttribute(4, "style", IsActiveStyle);
            // Because the callback is created with this as receiver, the component re-renders
            // after ToggleOpen completes, which applies the new class and style.
            __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleOpen));
            // A false value makes Blazor omit the disabled attribute.
            __builder.AddAttribute(6, "disabled", IsDisabled);
            __builder.AddContent(7, Type.GetDescription());
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\r\n    ");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "sidebar--content foldout");
            __builder.AddAttribute(11, "style", IsOpenStyle);
            __builder.AddContent(12, ChildContent);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // When the entry equals string.Empty, the five listed section types are opened and
            // saved as open. Every other case reads the saved state, so a section whose entry
            // holds "!isOpen" starts closed.
            if(await StorageHandler.ValueEqualsDictionary("AppConfig", Type.ToString(), string.Empty))
            {
                if (Type.Equals(BaseSideFilterSectionTypes.Subscribed) ||
                    Type.Equals(BaseSideFilterSectionTypes.Genres) ||
                    Type.Equals(BaseSideFilterSectionTypes.Location) ||
                    Type.Equals(BaseSideFilterSectionTypes.People) ||
                    Type.Equals(BaseSideFilterSectionTypes.Recommendations))
                {
                    await StorageHandler.UpsertDictionary("AppConfig", Type.ToString(), "isOpen");
                    isOpen = true;
                }
                else
                {
                    isOpen = await StorageHandler.ValueEqualsDictionary("AppConfig", Type.ToString(), "isOpen");
                }
            }
            else
            {
                isOpen = await StorageHandler.ValueEqualsDictionary("AppConfig", Type.ToString(), "isOpen");
            }
        }

        private async Task ToggleOpen()
        {
            // The flag is flipped before saving, so the stored value matches what the next render
            // shows. For example, a closed section becomes true and stores "isOpen".
            isOpen = !isOpen;

            if (isOpen )
            {
                await StorageHandler.UpsertDictionary("AppConfig", Type.ToString(), "isOpen");
            }
            else
            {
                await StorageHandler.UpsertDictionary("AppConfig", Type.ToString(), "!isOpen");
            }
        }

        private string IsOpenClass
        {
            get
            {
                // IsDisabled overrides isOpen, so a disabled section shows neither the active
                // class nor the visible foldout.
                return isOpen && !IsDisabled ? "active" : null;
            }
        }

        private string IsOpenStyle
        {
            get
            {
                return isOpen && !IsDisabled ? "display:block" : null;
            }
        }

        private string IsActiveStyle
        {
            get
            {
                return IsActive ? "color:white" : null;
            }
        }
    }
}
