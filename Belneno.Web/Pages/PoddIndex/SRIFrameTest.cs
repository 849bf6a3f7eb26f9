/*
 * Renders a page in the minimal layout whose only content is one fixed iframe embedding an
 * external site; it keeps no state.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages.PoddIndex;

[Authorize]
[AllowAnonymous]
[Layout(typeof(MinimalLayout))]
[Route("/poddindex/srtest")]
public class SRIFrameTest : PageComponent
{
    protected override void OnInitialized()
    {
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Static markup at sequence 0, so re-renders never diff anything.
        __builder.AddMarkupContent(0, "<iframe src=\"https://radio.partner.example/\" width=\"100%\" height=\"500\" style=\"border:1px solid red; overflow: auto;\"></iframe>");
    }
}
