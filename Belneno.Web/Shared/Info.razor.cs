/*
 * Renders an info button that opens a modal with explanatory text, and renders nothing when
 * neither Text nor TextTemplate is set. The button's click handler uses the modal reference
 * captured when the Modal renders. BuildClasses adds a size class to the button.
 */
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class Info : CommonComponentBase
{
    [Parameter] public RenderFragment TextTemplate { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public bool Large { get; set; } = true;
    private Modal modal;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrEmpty(Text) && TextTemplate == null)
        {
            return;
        }

        builder.OpenElement(0, "button");
        // The splatted attributes come first so that the explicit class and style set below
        // override any of the same name.
        builder.AddMultipleAttributes(1, AdditionalAttributes);
        builder.AddAttribute(2, "class", ClassNames);
        builder.AddAttribute(3, "style", StyleNames);
        builder.AddAttribute(4, "aria-pressed", "false");
        // The modal reference is captured during the same render, so it is set before any click
        // can arrive.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => modal.Show()));
        builder.AddMarkupContent(6, "<i class=\"fas fa-info\"></i>");
        builder.CloseElement();

        builder.OpenComponent<Modal>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(modalBuilder =>
        {
            modalBuilder.OpenElement(9, "div");
            modalBuilder.AddAttribute(10, "class", "px-5");

            // A template takes precedence over plain Text when both are set.
            if (TextTemplate != null)
            {
                modalBuilder.AddContent(11, TextTemplate);
            }
            else if (string.IsNullOrEmpty(Text))
            {
                modalBuilder.AddMarkupContent(12, "<p>Snart finns här information och definitioner.</p>");
            }
            else
            {
                modalBuilder.OpenElement(13, "p");
                modalBuilder.AddContent(14, Text);
                modalBuilder.CloseElement();
            }

            modalBuilder.CloseElement();
        }));
        builder.AddComponentReferenceCapture(15, component => modal = (Modal)component);
        builder.CloseComponent();
    }

    protected override void BuildClasses(IClassBuilder classBuilder)
    {
        // Exactly one size class is added, and base classes are appended after it.
        classBuilder.AppendIf(Large, "large-info-btn");
        classBuilder.AppendIf(!Large, "small-info-btn");
        base.BuildClasses(classBuilder);
    }
}
