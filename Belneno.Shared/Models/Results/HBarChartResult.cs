/*
 * Holds horizontal bar chart data as an array of points, each pairing an advertiser label with a
 * long value.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class HBarChartResult
{
    public HBarChartResultDatapoint[] ExpenseChartDataPoints { get; set; }
}

public class HBarChartResultDatapoint
{
    public string Advertiser { get; set; }
    public long Value { get; set; }
}
