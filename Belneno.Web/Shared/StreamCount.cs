/*
 * Renders no markup. On initialization it reports the current navigation path to the JavaScript
 * function logCPath, unless the client configuration marks the app as debugging. LogContentPath is
 * public, so any holder of the component reference can report another path later.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Belneno.Web.Extensions;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class StreamCount : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private AppSettings AppSettings { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private bool isDebugging;

        [Parameter]
        public bool IsTrackingPathOnMount { get; set; } = true;
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
        protected override async Task OnInitializedAsync()
        {
            isDebugging = AppSettings.ClientConfigurations.IsDebugging;

            if (IsTrackingPathOnMount)
            {
                await LogContentPath();
            }
        }

        public async Task LogContentPath(string path = null)
        {
            if (isDebugging)
            {
                return;
            }

            var methodName = "logCPath";
            // A null path falls back to the current location from NavigationManager.
            path = path ?? NavigationManager.Path();

            // The function name is resolved on the browser's window object, so logCPath must exist
            // there.
            await JSRuntime.InvokeVoidAsync(methodName, path);
        }
    }
}
