/*
 * Holds reach chart series, one point array per list entry, plus the reach table rows.
 */
using System.Collections.Generic;

namespace Belneno.Shared.Models.Results;

public class IGraphReachResult
{
    public List<LineChartResultDatapoint[]> ReachChartDatapoints { get; set; }

    public ReachItem[] ReachTableItems { get; set; }
}
