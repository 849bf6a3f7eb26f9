/*
 * Base holder pairing a sequence of chart datapoints with their axis labels.
 */
namespace Belneno.Web.Models;

public class ChartDataResult<TDataType>
{
    public IEnumerable<CommonDatapoint<TDataType>> Datapoints { get; set; } = null!;
    public string[] Labels { get; set; } = null!;
}
