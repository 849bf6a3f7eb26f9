/*
 * Parses paging parameters into a SearchPodNewsRequest. When a value does not parse, it falls back
 * to the PodNewsList page-size constant, page 1 or no indexes. Both list conversions throw.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Constants;
using Belneno.Web.Models.Queries;

namespace Belneno.Web.Models.Queries;

public class PodNewsFilterQuery : QueryBase<SearchPodNewsRequest>
{
    public string Size { get; set; }
    public string Page { get; set; }
    public string Indexes { get; set; }

    public override SearchPodNewsRequest ToApiModel()
    {
        var size = int.TryParse(Size, out var size1) ? size1 : int.Parse(QueryStrings.TablePageSize.PodNewsList);
        var page = int.TryParse(Page, out var page1) ? page1 : 1;
        // Declared as int? rather than var because the conditional mixes an int with null and
        // needs a target type to compile.
        int? indexes = int.TryParse(Indexes, out var indexes1) ? indexes1 : null;
        return new SearchPodNewsRequest { Size = size, Page = page, Indexes = indexes };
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
