/*
 * Maps comma-separated overview filters and a time value onto an OverviewBodyRequest. Only
 * ToApiModel is supported; the other conversions throw NotSupportedException.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models.Queries;

public class OverviewBodyQuery : QueryBase<OverviewBodyRequest>
{
    public string SearchTerm
    {
        get; set;
    }
    public string Platform
    {
        get; set;
    }
    public string Category
    {
        get; set;
    }
    public string Region
    {
        get; set;
    }
    public string Gender
    {
        get; set;
    }
    public string Age
    {
        get; set;
    }
    public string Time
    {
        get; set;
    }
    /// <summary>
    /// Each filter is split only when non-empty, and it stays null if SplitIf returns null. Time is
    /// copied as-is, while SearchTerm is not set on the request.
    /// </summary>
    public override OverviewBodyRequest ToApiModel()
    {
        return new OverviewBodyRequest
        {
            Platforms = Platform.SplitIf(!string.IsNullOrEmpty(Platform), ',')?.ToList(),
            Ages = Age.SplitIf(!string.IsNullOrEmpty(Age), ',')?.ToList(),
            Categories = Category.SplitIf(!string.IsNullOrEmpty(Category), ',')?.ToList(),
            Genders = Gender.SplitIf(!string.IsNullOrEmpty(Gender), ',')?.ToList(),
            Regions = Region.SplitIf(!string.IsNullOrEmpty(Region), ',')?.ToList(),
            Time = Time
         };
    }

    /// <summary>
    /// Because this throws, the base class's ToKeyValueList(append) overload also throws for this
    /// query.
    /// </summary>
    public override List<KeyValuePair<string, string>> ToKeyValueList()
    {
        throw new NotSupportedException();
    }

    public override IEnumerable<string> ToValueList()
    {
        throw new NotSupportedException();
    }
}
