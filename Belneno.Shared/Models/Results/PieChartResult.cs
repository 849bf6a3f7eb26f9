/*
 * Pie chart data as an array of points, each with a media name, year, order and type strings and a
 * long value.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class PieChartResult
{
    public PieChartResultDatapoint[] DataPoints { get; set; }
}

public class PieChartResultDatapoint
{
    public string MediaName { get; set; }
    public int Year { get; set; }
    public string Order { get; set; }
    public string Type { get; set; }
    public long Value { get; set; }
}
