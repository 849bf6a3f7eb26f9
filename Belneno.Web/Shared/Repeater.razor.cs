using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Belneno.Web.Shared;

/// <summary>
/// Items are rendered through Virtualize, so only the items near the visible area are built while
/// scrolling.
/// </summary>
[Authorize]
public class Repeater<TItem> : ComponentBase
{
    #region Parameters
    /// <summary>Template of RenderFragment while loading</summary>
    [Parameter] public RenderFragment LoadingTemplate { get; set; }
    /// <summary>Template of RenderFragment if passed argument is empty/null</summary>
    [Parameter] public RenderFragment EmptyTemplate { get; set; }
    /// <summary>Template of RenderFragment TItem</summary>
    [Parameter] public RenderFragment<TItem> ItemTemplate { get; set; }
    /// <summary>Container template of RenderFragment</summary>
    [Parameter] public RenderFragment<RenderFragment> RepeaterContainerTemplate { get; set; }
    /// <summary>List of TItem to render</summary>
    [Parameter] public ICollection<TItem> Items { get; set; }
    /// <summary>CSS class parameter of container</summary>
    [Parameter] public string CssClass { get; set; }
    /// <summary>Load all items regardless</summary>
    [Parameter] public bool LoadAll { get; set; }
    #endregion

    #region Rendering
    /// <summary>Renders loading, empty or the virtualized items inside the container template</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null collection means the items are still loading; an empty collection means there is
        // nothing to show. Callers must keep these two cases distinct.
        if (Items == null)
        {
            if (LoadingTemplate == null)
            {
                builder.OpenComponent<Loading>(0);
                builder.CloseComponent();
            }
            else
            {
                // Each branch uses its own sequence number, so switching between states replaces
                // the content instead of diffing it.
                builder.AddContent(1, LoadingTemplate);
            }
        }
        else if (!Items.Any())
        {
            if (EmptyTemplate == null)
            {
                builder.AddMarkupContent(2, "<p>Empty</p>");
            }
            else
            {
                builder.AddContent(3, EmptyTemplate);
            }
        }
        else
        {
            // RepeaterContainerTemplate and ItemTemplate are used without null checks, so both
            // must be set whenever Items has elements.
            builder.AddContent(4, RepeaterContainerTemplate(container =>
            {
                container.OpenComponent<Virtualize<TItem>>(5);
                // Virtualize takes a collection that supports Count and indexing, which is why
                // Items is an ICollection rather than an IEnumerable.
                container.AddAttribute(6, "Items", Items);
                container.AddAttribute(7, "ChildContent", (RenderFragment<TItem>)(item => itemBuilder => itemBuilder.AddContent(8, ItemTemplate(item))));
                container.CloseComponent();
            }));
        }
    }
    #endregion
}
