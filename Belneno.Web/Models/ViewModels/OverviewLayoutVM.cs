/*
 * Layout model whose Menu starts non-null; IsMissingMenuImage is true when Menu or its ImageSrc is
 * null or empty.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models.ViewModels;

public class OverviewLayoutVM
{
	public OverviewLayoutVM()
	{
		Menu = new OverviewMenuDetailedResult();
	}

	public OverviewMenuDetailedResult Menu { get; set; }
	public bool IsMissingMenuImage => string.IsNullOrEmpty(Menu?.ImageSrc);
}
