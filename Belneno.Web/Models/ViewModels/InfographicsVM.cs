/*
 * Collects the infographics sections: filter switches, daily availability flags, a reach chart
 * with its table, and household, circulation, interest and spending data.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models.ViewModels;

public class InfographicsVM
{
	public InfographicsVM()
	{
		// Seeded with five filter keys, all off, so a lookup of any of these keys finds an entry
		// before a filter is set.
		FilterOptions = new Dictionary<string, bool>
		{
			{ "i01", false },
			{ "i02", false },
			{ "i04", false },
			{ "i05", false },
			{ "i06", false }
		};
	}

	public Dictionary<string, bool> FilterOptions { get; set; }

	public bool HasDailyHousehold { get; set; }
	public bool HasDailyCirculation { get; set; }

	public InfographicsReachResult? InfographicsReachResult { get; set; }
	public IList<HouseholdVM>? HouseholdVMs { get; set; }
	public IList<CirculationVM>? CirculationVMs { get; set; }

	public IList<InterestTable>? InterestTables { get; set; }
	public IList<SpendingTable>? SpendingTables { get; set; }
}

public class InfographicsReachResult
{
	public LineChartData<ChartTimeLineData<long>>? ReachChart { get; set; }

	/// <summary>
	/// False when the chart or its datapoint list is null, or when the list is empty.
	/// </summary>
	public bool AnyReachChartDatapoints => ReachChart?.Datapoints?.Any() ?? false;

	public ReachTable? ReachTable { get; set; }
}
