using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared
{
    /// <summary>
    /// Interaction logic for <see cref="RegionMap"/>.
    /// </summary>
    [Authorize]
    public partial class RegionMap
    {
        /// <summary>
        /// The region shapes drawn inside the map.
        /// </summary>
        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <inheritdoc/>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once, after the first render puts the label div and map in the DOM; later
            // renders skip it.
            if (firstRender)
            {
                // Throws a JSException if the page defines no setupMapLabel function.
                await JSRuntime.InvokeVoidAsync("setupMapLabel");
            }
        }

        [Inject] private IJSRuntime JSRuntime { get; set; }
    }
}
