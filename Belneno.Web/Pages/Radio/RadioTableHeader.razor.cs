/*
 * Component whose entire output is one fixed h3 heading. Nothing it renders depends on its
 * parameter.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Pages.Radio;

[Authorize]
public class RadioTableHeader : ComponentBase
{
    [Parameter]
    public string activeOrder { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AddMarkupContent inserts the string as raw markup rather than escaped text, so the
        // heading becomes a real h3 element.
        builder.AddMarkupContent(0, "<h3>RadioTableHeader</h3>");
    }
}
