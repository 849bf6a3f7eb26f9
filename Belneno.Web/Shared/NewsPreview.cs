/*
 * Renders one news teaser from a PodNewsModel. The image address is built from the configured API
 * base URL and the item's id. The title and the "Läs mer" link both point to Model.Href. The
 * summary is inserted as raw markup, while the title, author and date are added as text, which the
 * renderer encodes.
 */
using Belneno.Web.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// One news teaser: image, linked title, summary, "Läs mer" and author and date, as the news
/// column of the FAQ and About pages shows them.
/// </summary>
public class NewsPreview : ComponentBase
{
    [Inject] public AppSettings AppSettings { get; set; } = default!;

    [Parameter] public PodNewsModel Model { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pod--news");
        // The base URL is joined to the path with no separator, so it must end in "/" for the path
        // to follow it. The empty alt attribute marks the image as decorative.
        builder.AddMarkupContent(2, $"<div class=\"pod--news-img\"><img src=\"{AppSettings.ClientConfigurations.Api.BaseUrl}podcast/v1/news/{Model.Id}/image\" alt></div>");
        builder.OpenElement(3, "h2");
        builder.OpenElement(4, "a");
        builder.AddAttribute(5, "href", Model.Href);
        builder.AddContent(6, Model.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pod--news-text");
        // FormattedSummary goes into the page unescaped, so any tags in it render as HTML.
        builder.AddMarkupContent(9, Model.FormattedSummary);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "pod--news-footer read-more d-flex justify-content-between");
        builder.OpenElement(12, "a");
        builder.AddAttribute(13, "href", Model.Href);
        builder.AddContent(14, "Läs mer");
        builder.CloseElement();
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "pod--news-date");
        // Author and date are joined with " | "; a null author leaves only the separator before
        // the date.
        builder.AddContent(17, $"{Model.Author} | {Model.FormattedPublishedOn}");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
