/*
 * Toggle button for a radio filter: it shows Value and is marked pressed when activeFilter equals
 * Value. A click sends Value to the parent through OnChange. The pressed state changes only after
 * the parent passes back a new activeFilter.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Belneno.Web.Pages.Radio;

[Authorize]
public class RadioFilterButton : ComponentBase
{
    [Parameter]
    public string Value { get; set; }
    [Parameter]
    public string LongName { get; set; }
    [Parameter]
    public string activeFilter { get; set; }

    [Parameter]
    public  EventCallback<string> OnChange { get; set; }

    private async Task setActiveFilter()
    {
        // Sends Value, not LongName, so the parent compares and stores the same string this button
        // displays.
        await OnChange.InvokeAsync(Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, setActiveFilter));
        builder.AddAttribute(2, "class", "view-ungroup text-btn my-1 ml-2");
        builder.AddAttribute(3, "data-toggle-group", "view-group-ungroup");
        builder.AddAttribute(4, "aria-pressed", activeFilter == Value ? "true" : "false");
        builder.AddContent(5, Value);
        builder.CloseElement();
    }
}
