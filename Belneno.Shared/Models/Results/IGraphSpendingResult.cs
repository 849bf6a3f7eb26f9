/*
 * Spending counterpart of the interest result: full and filtered item arrays for one media, each
 * with its own source string.
 */
namespace Belneno.Shared.Models.Results;

public class IGraphSpendingResult
{
    public int MediaId { get; set; }
    public string MediaName { get; set; }
    public SesameItem[] SesameSpending { get; set; }
    public SesameItem[] FilteredSesameSpending { get; set; }
    public string SesameSpendingSource { get; set; }
    public string FilteredSesameSpendingSource { get; set; }
}
