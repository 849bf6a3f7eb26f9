/*
 * Renders a heading and a Prophet2 selector whose selection is two-way bound to the test field.
 * The options dictionary is null at first and is filled after a short delay.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class PContainer : ComponentBase
{
    /// <summary>
    /// The initial value 1 matches the first key added in OnInitializedAsync.
    /// </summary>
    private int test = 1;

    private Dictionary<int, string> testOptions;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h1>Hello, world!</h1>\r\n    Welcome to your new app.\r\n\r\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "style", "width:200px;");
        builder.OpenComponent<Prophet2<int>>(3);
        // On the render before OnInitializedAsync completes, testOptions is still null. The
        // framework renders again once the task finishes, and that render passes the two options.
        builder.AddAttribute(4, "Items", testOptions);
        builder.AddAttribute(5, "IsDisabled", false);
        builder.AddAttribute(6, "Selected", test);
        // Storing the new value in test makes the next render pass it back as Selected.
        builder.AddAttribute(7, "SelectedChanged", EventCallback.Factory.Create<int>(this, value => test = value));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await Task.Delay(250);
        testOptions = new Dictionary<int, string>
        {
            { 1, "Ocean" },
            { 2, "Purple" },
        };
    }
}
