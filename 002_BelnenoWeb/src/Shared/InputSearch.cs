using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

/// <summary>
/// Typeahead: reports the typed text through SearchChanged once it is MinSearch characters long,
/// lists the labels of Items under the field, and reports the key of the one picked through
/// SelectedChanged.
/// </summary>
public class InputSearch<TKey> : ComponentBase where TKey : notnull
{
    [Parameter] public Dictionary<TKey, string>? Items { get; set; }
    [Parameter] public EventCallback<string> SearchChanged { get; set; }
    [Parameter] public EventCallback<TKey> SelectedChanged { get; set; }
    [Parameter] public int MinSearch { get; set; } = 1;
    [Parameter] public bool IsDisabled { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public string? AriaLabel { get; set; }

    private string searchTerm = string.Empty;
    private bool isOpen;

    private async Task OnInput(ChangeEventArgs e)
    {
        searchTerm = e.Value?.ToString() ?? string.Empty;
        isOpen = searchTerm.Length >= MinSearch;
        if (isOpen)
        {
            await SearchChanged.InvokeAsync(searchTerm);
        }
    }

    private async Task Select(TKey key)
    {
        isOpen = false;
        searchTerm = string.Empty;
        await SelectedChanged.InvokeAsync(key);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "input-search");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "type", "search");
        builder.AddAttribute(4, "class", Class);
        builder.AddAttribute(5, "placeholder", Placeholder);
        builder.AddAttribute(6, "aria-label", AriaLabel ?? Placeholder);
        builder.AddAttribute(7, "disabled", IsDisabled);
        builder.AddAttribute(8, "value", searchTerm);
        builder.AddAttribute(9, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
        builder.CloseElement();
        if (isOpen && Items?.Any() == true)
        {
            builder.OpenElement(10, "ul");
            builder.AddAttribute(11, "class", "input-search--list");
            foreach (var item in Items)
            {
                builder.OpenElement(12, "li");
                builder.OpenElement(13, "button");
                builder.AddAttribute(14, "type", "button");
                builder.AddAttribute(15, "class", "text-btn");
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item.Key)));
                builder.AddContent(17, item.Value);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
