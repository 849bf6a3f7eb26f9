using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Showing cover of a media.
/// </summary>
[Authorize]
public class BaseBasicsAsideCoverPartial : ComponentBase
{
    /// <summary>
    /// Viewmodel for base basics
    /// </summary>
    [Parameter]
    public BaseBasicsVM Model { get; set; }

    /// <summary>
    /// If partial is loading data
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Cover aside is hidden if empty
    /// </summary>
    private bool IsAsideHidden => !IsLoading && string.IsNullOrEmpty(Model?.MediaName);

    /// <summary>
    /// Renders a card with the cover image when one exists.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "mt-5 mb-5");
        builder.AddAttribute(4, "Hidden", IsAsideHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            // Rendered unconditionally; the Loading component itself decides from IsLoading
            // whether anything appears.
            card.OpenComponent<Loading>(6);
            card.AddAttribute(7, "IsLoading", IsLoading);
            card.CloseComponent();
            card.AddMarkupContent(8, "\r\n    ");
            card.OpenComponent<CardBody>(9);
            card.AddAttribute(10, "Class", "layout-row-margin");
            card.AddAttribute(11, "ChildContent", (RenderFragment)(body =>
            {
                // Model is null-checked here; the guard does not rely on Hidden, as the ChildContent
                // fragment may still be built when Model is null.
                if (!string.IsNullOrEmpty(Model?.CoverSrc))
                {
                    // Without a cover source no image wrapper is emitted, leaving an empty card
                    // body.
                    body.OpenElement(12, "div");
                    body.AddAttribute(13, "class", "card--large-image");
                    body.OpenElement(14, "img");
                    body.AddAttribute(15, "src", Model.CoverSrc);
                    body.AddAttribute(16, "alt", Model.CoverAlt);
                    body.CloseElement();
                    body.CloseElement();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
