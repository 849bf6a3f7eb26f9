using System.Web;

namespace Belneno.Web.Extensions;

public static class UriExtensions
{
    public static T QueryAsObject<T>(this Uri uri)
    {
        var uriBuilder = new UriBuilder(uri);
        var q = HttpUtility.ParseQueryString(uriBuilder.Query);
        // Keys are filtered here. A bare parameter such as "?flag" has a null key, and
        // it is skipped.
        var paramQuery = q.Cast<string>()
                .Where(x => x != null)
                .ToDictionary(x => x.FirstCharToUpper(), x => q[x])
            .Serialize<Dictionary<string, string>>();
        return paramQuery.Deserialize<T>();
    }
}
