/*
 * Renders a wrapper div and cascades this instance to every descendant, so each AccordionItem
 * inside can read SelectedTitle and call SetSelected. At most one item is open at a time, because
 * all items compare their own Title against this single SelectedTitle.
 */
using Belneno.Web.Extensions;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class Accordion : CommonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Hidden)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ClassNames);
            builder.AddAttribute(2, "style", StyleNames);
            builder.OpenComponent<CascadingValue<Accordion>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(6, ChildContent);
            }
            ));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string StartTitle { get; set; }

    public string SelectedTitle { get; private set; }

    /// <summary>
    /// StartTitle is copied only once, when the component initializes, so later changes to that
    /// parameter do not move the selection.
    /// </summary>
    protected override void OnInitialized() => SelectedTitle = StartTitle;

    public void SetSelected(string title)
    {
        // Selecting the title that is already open closes it. With SelectedTitle "A",
        // SetSelected("A") gives an empty string, while SetSelected("B") gives "B".
        SelectedTitle = (SelectedTitle == title) ? string.Empty : title;
        StateHasChanged();
    }
}
