/*
 * Print ad supplements, each with an optional maximum weight, a text, and paper and supplement
 * type names.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class PrintAdSupplementResult
{
    public SupplementViewModelResult[] Supplements { get; set; }
}

public class SupplementViewModelResult
{
    public int? MaxWeight { get; set; }
    public string Text { get; set; }
    public string PaperTypeName { get; set; }
    public string SupplementTypeName { get; set; }
}
