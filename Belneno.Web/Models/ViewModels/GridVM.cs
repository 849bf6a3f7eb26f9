/*
 * Holds cover tiles for a grid, where each tile derives its image address from MediaId and its CSS
 * classes from NoReport.
 */
using Belneno.Web.Extensions;

namespace Belneno.Web.Models.ViewModels;

public class GridVM
{
	public IList<GridItem>? GridItems { get; set; }
	public bool AnyGridItems => GridItems?.Any() ?? false;
}

public class GridItem
{
	public string? Href { get; set; }
	public string? Title { get; set; }
	public int MediaId { get; set; }
	public string CoverSrc => $"https://api.mediastats.example/Api/Pictures/MediaGrid?mediaId={MediaId}";
	public string? CoverAlt { get; set; }
	public string? Type { get; set; }
	public string? FormattedType => Type?.FirstCharToUpper();
	public bool NoReport { get; set; }
	/// <summary>
	/// Concatenating null adds nothing, so the result is either "grid-item" or "grid-item
	/// grid-item-disabled".
	/// </summary>
	public string GridItemClass => "grid-item" + (NoReport ? " grid-item-disabled" : null);
}
