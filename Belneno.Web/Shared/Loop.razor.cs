/*
 * Renders ChildContent once per item, either directly or through the framework's Virtualize
 * component. Setting Hidden or leaving Items null renders nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Belneno.Web.Shared;

[Authorize]
public class Loop<TItem> : ComponentBase
{
	[Parameter] public IEnumerable<TItem> Items { get; set; }

	[Parameter]
	public RenderFragment<TItem> ChildContent { get; set; }

	[Parameter]
	public bool Virtualize { get; set; }

	[Parameter]
	public bool Hidden { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (Hidden || Items == null)
		{
			return;
		}

		if (!Virtualize)
		{
			foreach (var item in Items)
			{
				// Every item uses sequence 0 with no key, so the diff matches items by position.
				builder.AddContent(0, ChildContent(item));
			}

			return;
		}

		builder.OpenComponent<Virtualize<TItem>>(1);
		// Virtualize takes an ICollection, so the items are copied into a list on each render.
		// This enumerates Items once per render.
		builder.AddAttribute(2, "Items", (ICollection<TItem>)Items.ToList());
		builder.AddAttribute(3, "ChildContent", (RenderFragment<TItem>)(item => itemBuilder =>
		{
			itemBuilder.AddContent(4, ChildContent(item));
		}));
		builder.CloseComponent();
	}
}
