/*
 * Renders a search input and, while the list is open, a listbox built directly from Items. The
 * component keeps only the typed term; the hits come entirely from the parent. Picking a hit
 * clears the term, so the list closes on the next render.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

/// <summary>
/// Search box with a hit list: each input of at least MinSearch characters raises SearchChanged,
/// the parent answers with Items (key, label), and picking a hit raises SelectedChanged with its key.
/// </summary>
[Authorize]
public class InputSearch<TKey> : ComponentBase
{
    [Parameter] public Dictionary<TKey, string> Items { get; set; }
    [Parameter] public EventCallback<string> SearchChanged { get; set; }
    [Parameter] public EventCallback<TKey> SelectedChanged { get; set; }
    [Parameter] public int MinSearch { get; set; } = 1;
    [Parameter] public bool IsDisabled { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public string AriaLabel { get; set; }

    private string searchTerm = string.Empty;
    /// <summary>
    /// All three conditions must hold. With MinSearch 3, typing "ab" keeps the list closed even if
    /// Items still holds an earlier answer. MinSearch 0 opens the list on an empty term.
    /// </summary>
    private bool IsOpen => searchTerm.Length >= MinSearch && Items != null && !IsDisabled;

    private async Task OnInput(ChangeEventArgs e)
    {
        searchTerm = e.Value?.ToString() ?? string.Empty;
        // A shorter term is stored but raises nothing, so Items keeps the parent's last answer.
        if (searchTerm.Length >= MinSearch)
        {
            await SearchChanged.InvokeAsync(searchTerm);
        }
    }

    private async Task Select(TKey key)
    {
        // The term is cleared before the callback runs, so the list closes even if the parent
        // leaves Items unchanged.
        searchTerm = string.Empty;
        await SelectedChanged.InvokeAsync(key);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "search");
        builder.AddAttribute(2, "class", Class);
        builder.AddAttribute(3, "placeholder", Placeholder);
        builder.AddAttribute(4, "aria-label", AriaLabel);
        builder.AddAttribute(5, "disabled", IsDisabled);
        // Because the value is bound to searchTerm, clearing it in Select also empties the box.
        builder.AddAttribute(6, "value", searchTerm);
        builder.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
        builder.CloseElement();

        if (IsOpen)
        {
            builder.OpenElement(8, "ul");
            builder.AddAttribute(9, "class", "search-hits");
            builder.AddAttribute(10, "role", "listbox");
            // Hits appear in the dictionary's enumeration order.
            foreach (var item in Items)
            {
                builder.OpenElement(11, "li");
                builder.AddAttribute(12, "role", "option");
                // Each iteration has its own loop variable, so each lambda selects its own item's
                // key.
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item.Key)));
                builder.AddContent(14, item.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
