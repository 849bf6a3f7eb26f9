/*
 * Models a household heatmap page. The map starts from a separate copy of the configured heatmap
 * nodes, a node counts as active when its Value is non-empty, and table rows describe region
 * population, households and circulation per media.
 */
using Belneno.Web.Constants;
using Belneno.Web.Models.Partials;

namespace Belneno.Web.Models.ViewModels;

public class HouseholdVM
{
	public InfoCommentPartialModel InformationPartial { get; set; } = new InfoCommentPartialModel();

	public HouseholdVM()
	{
		// new List copies the constant node sequence into a fresh list, so adding or removing
		// nodes here leaves MapConstants.HeatmapNodes unchanged.
		MapNodes = new List<HeatmapNodeModel>(MapConstants.HeatmapNodes);
	}

	public List<HeatmapNodeModel> MapNodes { get; set; }
	public bool AnyMapNodes => MapNodes?.Any() ?? false;
	/// <summary>
	/// MapNodes is enumerated only after AnyMapNodes confirms it is non-null and non-empty.
	/// </summary>
	public bool AnyActiveMapNodes => AnyMapNodes && MapNodes.Any(x => !string.IsNullOrEmpty(x.Value));
	public int CurrentPeriod { get; set; }
	public int MediaId { get; set; }
	
	public IList<TsTableRow>? TsTableRows { get; set; }
	public bool AnyTsTableRows => TsTableRows?.Any() ?? false;
}

public class TsTableRow
{
	public int MediaId { get; set; }
	public string? Period { get; set; }
	public string? RegionName { get; set; }
	public string? MediaName { get; set; }
	public string? RegionPopulation { get; set; }
	public string FormattedRegionPopulation => string.Format("{0:n0}", RegionPopulation);
	public string? RegionHouseholds { get; set; }
	public string FormattedRegionHouseholds => string.Format("{0:n0}", RegionHouseholds);
	public string? Circulation { get; set; }
	public string FormattedCirculation => string.Format("{0:n0}", Circulation);
	public string? Coverage { get; set; }
	public string? ReachPct { get; set; }
	public string? Reach { get; set; }
	public string? CirculationName { get; set; }
}
