/*
 * Shows a list of error messages inside a light-background Card and renders nothing when there are
 * none. Each message is rendered through Loop as its own div.
 */
using System.Collections.Generic;
using System.Linq;
using Belneno.Web.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class Errors : CommonComponentBase
{
	[Parameter] public List<string> ErrorMessages { get; set; }
	[Parameter] public bool IsLoading { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// A null list and an empty list both render nothing, so the Card is never shown empty.
		if (ErrorMessages == null || !ErrorMessages.Any())
		{
			return;
		}

		builder.OpenComponent<Card>(0);
		builder.AddAttribute(1, "Background", Background.Light);
		builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
		{
			cardBuilder.OpenComponent<Loop<string>>(3);
			cardBuilder.AddAttribute(4, "Items", (IEnumerable<string>)ErrorMessages);
			cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment<string>)(error => errorBuilder =>
			{
				errorBuilder.OpenElement(6, "div");
				errorBuilder.AddContent(7, error);
				errorBuilder.CloseElement();
			}));
			cardBuilder.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
