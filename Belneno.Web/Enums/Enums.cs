/*
 * Small enums for chart and layout options; members number from zero by default, except
 * CirculationStackedBarChartTypeCodes, whose values are set explicitly.
 */
using System.ComponentModel;

namespace Belneno.Web.Enums;

public enum Align
{
	Left,
	Right,
	Center
}

public enum ChartCards
{
	BasicsReach,
	BasicsReachFiltered,
	BasicsTopAdvertisers,
	ReachTimeline,
	Interest,
	Spending
}

public enum ChartTypes
{
	Line, // 0
	Bar, // 1
	Pie, // 2
	Doughnut, // 3
	PolarArea, // 4
	Radar, // 5
	/// <summary>
	/// Takes the next implicit value, 6.
	/// </summary>
	HorizontalBar
}

// Circulation stacked bar chart
public enum CirculationStackedBarChartTypeCodes
{
	Missing, // 0
	[Description("Varav printupplaga")]
	Print = 45,
	[Description("Varav digital upplaga")]
	Digital = 68,
	[Description("Varav digitala plusabonnemang")]
	DigitalPlus = 80
}

public enum Hover
{
	None,
	Single
}

public enum Legend
{
	None,
	Top,
	Bottom
}

public enum Background
{
	None,
	Light,
	Dark
}

public enum Size
{
	Small,
	Large
}

public enum TickFormat
{
	None,
	Units,
	Thousands
}

public enum Time
{
	None,
	Week,
	Month,
	Year
}

// Circulation day type sent as DayType to the chart routes
public enum CirculationDayType
{
	/// <summary>
	/// Total is 0 and Delivered is 1 when cast to int.
	/// </summary>
	Total,
	Delivered
}
