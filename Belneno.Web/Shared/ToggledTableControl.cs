/*
 * Renders the header button of a collapsible table area. The button flips the open state held by
 * the cascaded ToggledTableArea and reports that state through aria-pressed. The Foundation value
 * picks one status icon after the title, and values other than Success, Warning and Danger show no
 * icon.
 */
using Microsoft.AspNetCore.Components;
using Belneno.Shared.Enums;
using Belneno.Web.Extensions;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class ToggledTableControl: ComponentBase
    {
        /// <summary>
        /// Must be supplied by an enclosing ToggledTableArea. Rendering reads its IsOpen, so a
        /// missing container throws a null reference error.
        /// </summary>
        [CascadingParameter]
        private ToggledTableArea AreaContainer { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public Foundations Foundation { get; set; }
        /// <summary>
        /// When false, clicks do nothing, but the button still renders and shows the area's current
        /// state.
        /// </summary>
        [Parameter]
        public bool IsToggable { get; set; }

        /// <summary>
        /// Reads the container's state, negates it, and hands the new value to the container. The
        /// open state lives only in ToggledTableArea.
        /// </summary>
        private void ToggleOpen()
        {
            if (!IsToggable) return;
            var isOpen = !AreaContainer.IsOpen;
            AreaContainer.ToggleOpen(isOpen);
        }

        /// <summary>
        /// The area's open state, passed through the ToLowerString extension, used for the
        /// aria-pressed attribute.
        /// </summary>
        private string IsAriaPressed => AreaContainer.IsOpen.ToLowerString();

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "button");
            __builder.AddAttribute(1, "class", "row-toggle toggle-btn d-flex");
            __builder.AddAttribute(2, "aria-pressed", IsAriaPressed);
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(ToggleOpen)));
            __builder.AddContent(4, Title);
            // Exactly one of these icon branches, or none, renders after the title, chosen by
            // Equals on the Foundation value.
            if (Foundation.Equals(Foundations.Success))
            {
                __builder.AddMarkupContent(5, "<svg class=\"ml-3\" width=\"16px\" height=\"16px\" viewBox=\"0 0 16 16\"><circle fill=\"#5EB134\" cx=\"7.6\" cy=\"7.6\" r=\"7.6\"></circle>\r\n            <path d=\"M11.2848485,3.22424242 C10.8242424,2.99393939 10.3636364,3.22424242 10.1333333,3.56969697 L7.02424242,9.55757576 L5.18181818,6.33333333 C4.95151515,5.87272727 4.37575758,5.75757576 4.03030303,5.98787879 C3.56969697,6.21818182 3.45454545,6.79393939 3.68484848,7.13939394 L6.21818182,11.630303 C6.21818182,11.630303 6.21818182,11.630303 6.33333333,11.7454545 C6.44848485,11.8606061 6.56363636,11.9757576 6.67878788,12.0909091 C6.79393939,12.2060606 6.90909091,12.2060606 7.13939394,12.2060606 C7.48484848,12.2060606 7.71515152,11.9757576 7.94545455,11.7454545 L11.8606061,4.37575758 C11.8606061,4.03030303 11.630303,3.45454545 11.2848485,3.22424242 Z\" fill=\"#FFFFFF\"></path></svg>");
            }
            else if (Foundation.Equals(Foundations.Warning))
            {
                __builder.AddMarkupContent(6, "<svg class=\"ml-3\" width=\"16px\" height=\"16px\" viewBox=\"0 0 16 16\"><path d=\"M5.98994002,0.975 L0.189940023,12.575 C-0.410059977,13.775 0.489940023,15.175 1.78994002,15.175 L13.38994,15.175 C14.68994,15.175 15.58994,13.775 14.98994,12.575 L9.18994002,0.975 C8.48994002,-0.325 6.68994002,-0.325 5.98994002,0.975 Z\" id=\"line\" fill=\"#DDCC0A\"></path>\r\n            <path d=\"M6.68994002,11.975 L8.58994002,11.975 L8.58994002,13.775 L6.68994002,13.775 L6.68994002,11.975 Z M6.68994002,3.675 L8.48994002,3.675 L8.48994002,6.575 L7.98994002,10.875 L7.18994002,10.875 L6.68994002,6.575 L6.68994002,3.675 L6.68994002,3.675 Z\" id=\"dot\" fill=\"#000000\"></path></svg>");
            }
            else if (Foundation.Equals(Foundations.Danger))
            {
                __builder.AddMarkupContent(7, "<svg class=\"ml-3\" width=\"16px\" height=\"16px\" viewBox=\"0 0 16 16\"><path d=\"M13.6,15.2 L1.6,15.2 C0.7,15.2 0,14.5 0,13.6 L0,1.6 C0,0.7 0.7,0 1.6,0 L13.6,0 C14.5,0 15.2,0.7 15.2,1.6 L15.2,13.6 C15.2,14.5 14.5,15.2 13.6,15.2 Z\" id=\"Path\" fill=\"#CC0B14\" fill-rule=\"nonzero\"></path>\r\n            <line x1=\"4\" y1=\"7.6\" x2=\"11\" y2=\"7.6\" id=\"Path\" stroke=\"#FFFFFF\" stroke-width=\"2\" stroke-linecap=\"round\"></line></svg>");
            }
            __builder.CloseElement();
        }
    }
}
