/*
 * Renders the page footer with the current year and two outbound links. The second link is chosen
 * from the navigation path.
 */
using System;
using Belneno.Web.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

[Authorize]
public class CopyrightFooter : ComponentBase
{
	[Inject] private NavigationManager NavigationManager { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "page-footer");
		builder.OpenElement(2, "p");
		builder.AddMarkupContent(3, "\r\n        © ");
		builder.OpenElement(4, "span");
		builder.AddAttribute(5, "class", "copyright-year");
		// The year is read from the local clock on every render, so a render after the year
		// changes shows the new year.
		builder.AddContent(6, DateTime.Now.Year);
		builder.CloseElement();
		builder.AddMarkupContent(7, "<a href=\"https://www.company.example/\" target=\"_blank\"> Example Media AB</a> genom\r\n");

		// This is a substring test on whatever Path() returns, so it matches wherever that text
		// appears. The two branches use different sequence numbers, so the diff replaces the link
		// when the branch changes.
		if (NavigationManager.Path().Contains("poddindex"))
		{
			builder.AddMarkupContent(8, "<a target=\"_blank\" href=\"https://www.poddindex.example/\">poddindex.example</a>");
		}
		else
		{
			builder.AddMarkupContent(9, "<a target=\"_blank\" href=\"https://www.analytics.example/\">analytics.example</a>");
		}

		builder.CloseElement();
		builder.CloseElement();
	}
}
