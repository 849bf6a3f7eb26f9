using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

/// <summary>
/// A filter button of a sidebar section; the parent decides what a click does and whether the
/// button shows as selected.
/// </summary>
[Authorize]
public class SectionButton : ComponentBase
{
    [Parameter] public EventCallback<KeyValuePair<string, string>> OnSelectedChanged { get; set; }
    [Parameter] public bool IsSelected { get; set; }
    [Parameter] public bool IsDisabled { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "filter--button" + (IsSelected ? " active" : ""));
        builder.AddAttribute(2, "aria-pressed", IsSelected ? "true" : "false");
        builder.AddAttribute(3, "disabled", IsDisabled);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedChanged.InvokeAsync()));
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }
}
