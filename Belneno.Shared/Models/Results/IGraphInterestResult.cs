/*
 * Carries interest data for one media as a full and a filtered set of items, each set paired with
 * its own source string.
 */
namespace Belneno.Shared.Models.Results;

public class IGraphInterestResult
{
    public int MediaId { get; set; }
    public string MediaName { get; set; }
    public SesameItem[] SesameInterests { get; set; }
    public SesameItem[] FilteredSesameInterests { get; set; }
    public string SesameInterestsSource { get; set; }
    public string FilteredSesameInterestsSource { get; set; }
}
