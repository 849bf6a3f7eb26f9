using Belneno.Shared.LegacyModels.Models.Charts;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// Circulation column chart answer: one point per media, year and type code.
/// </summary>
public class BarChartResult : CirculationColumnChartDataResponse
{
}
