/*
 * Accepts overview menu filters but does not use them: ToApiModel returns an empty
 * OverviewMenuRequest, and both list conversions throw NotSupportedException.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models.Queries;

public class OverviewMenuQuery : QueryBase<OverviewMenuRequest>
{
    public string SearchTerm { get; set; }
    public string Platform { get; set; }
    public string Category { get; set; }
    public string Region { get; set; }
    public string Gender { get; set; }
    public string Age { get; set; }

    /// <summary>
    /// None of the six properties is read here, so the request holds only the defaults
    /// OverviewMenuRequest sets for itself.
    /// </summary>
    public override OverviewMenuRequest ToApiModel()
    {
        return new OverviewMenuRequest();
    }

    public override List<KeyValuePair<string, string>> ToKeyValueList()
    {
        throw new NotSupportedException();
    }

    public override IEnumerable<string> ToValueList()
    {
        throw new NotSupportedException();
    }
}
