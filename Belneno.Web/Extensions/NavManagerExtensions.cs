/*
 * Extension methods answer questions about the address in NavigationManager.Uri, reparsing it on
 * every call with Uri, UriBuilder and HttpUtility.ParseQueryString, so nothing is cached. The path
 * checks build on Paths, which yields the non-empty path segments. Most query checks build on
 * GetQueryParamValue, which turns a missing parameter into an empty string, so the splitting and
 * comparing code never meets null. QueryAsObject and QueryAsKeyValues reshape the whole query,
 * either into a typed object through JSON or into one pair per separated value.
 */
using System.Text.Json;
using System.Web;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Extensions;

public static class NavManagerExtensions
{
    public static string RelativePath(this NavigationManager nav) => nav.ToBaseRelativePath(nav.Uri);
    /// <summary>
    /// UriBuilder.Query keeps the leading '?', and is empty when there is no query.
    /// </summary>
    public static string Query(this NavigationManager nav) => new UriBuilder(nav.Uri).Query;
    public static string Path(this NavigationManager nav) => new UriBuilder(nav.Uri).Path;
    public static string Scheme(this NavigationManager nav) => new UriBuilder(nav.Uri).Scheme;
    /// <summary>
    /// Uri stores the scheme in lower case, so an exact comparison is enough.
    /// </summary>
    public static bool IsSecureConnection(this NavigationManager nav) => nav.Scheme() == "https";
    public static string GetSecureConnection(this NavigationManager nav) => nav.Uri.Replace("http://", "https://");
    
    /// <summary>
    /// Splitting "/shop/shoes/" gives "", "shop", "shoes" and ""; the empty items from leading,
    /// trailing or doubled separators are dropped, leaving two segments.
    /// </summary>
    public static IEnumerable<string> Paths(this NavigationManager nav, bool decode = false, string separator = "/") 
        => new UriBuilder(nav.Uri).Path.Split(separator)
            ?.Where(x => !string.IsNullOrEmpty(x))
                .Select(x => decode ? x.UrlDecode() : x) ?? new List<string>();
    
    public static string PathAndQuery(this NavigationManager nav) => new Uri(nav.Uri).PathAndQuery;

    /// <summary>
    /// Compares the whole path exactly and case-sensitively, so "/a/" does not equal "/a".
    /// </summary>
    public static bool PathEquals(this NavigationManager nav, params string[] paths) 
        => Array.Exists(paths, e => e == new UriBuilder(nav.Uri).Path);

    /// <summary>
    /// The index is zero-based over the undecoded non-empty segments: for "/shop/shoes", index 1 is
    /// "shoes". An index past the end gives false.
    /// </summary>
    public static bool PathAtEquals(this NavigationManager nav, int index, params string[] pathsToCheck)
    {
        var pathList = nav.Paths();
        var specificPath = pathList.ElementAtOrDefault(index);
        return specificPath != null && pathsToCheck.Contains(specificPath);
    }
    
    /// <summary>
    /// Ordinal substring match on one segment; an empty string among the values matches any segment
    /// that exists.
    /// </summary>
    public static bool PathAtContains(this NavigationManager nav, int index, params string[] values)
    {
        var pathList = nav.Paths();
        var specificPath = pathList.ElementAtOrDefault(index);
        return specificPath != null && Array.Exists(values, e => specificPath.Contains(e));
    }
    
    /// <summary>
    /// Names match ignoring case, and values come back decoded. A repeated name yields its values
    /// joined by commas, so "?c=a&amp;c=b" gives "a,b".
    /// </summary>
    public static string GetQueryParamValue(this NavigationManager nav, string paramName) 
        => HttpUtility.ParseQueryString(new UriBuilder(nav.Uri).Query)[paramName] ?? string.Empty;

    /// <summary>
    /// The value of one query parameter, or null when the address has none.
    /// </summary>
    public static string? QueryString(this NavigationManager nav, string name)
        => HttpUtility.ParseQueryString(new UriBuilder(nav.Uri).Query)[name];

    /// <summary>
    /// The name is lower-cased, then compared exactly with the keys as written in the address, so
    /// only a lower-case key is found. A present key with an empty value, as in "?q=", counts as
    /// inactive.
    /// </summary>
    public static bool IsQueryParamActive(this NavigationManager nav, string paramName)
    {
        var pName = paramName.ToLower();
        var paramKey = HttpUtility.ParseQueryString(new UriBuilder(nav.Uri).Query).AllKeys.SingleOrDefault(x => x == pName);
        return paramKey != null && !string.IsNullOrEmpty(nav.GetQueryParamValue(paramKey));
    }

    /// <summary>
    /// Returns at the first active name; an empty name list gives false.
    /// </summary>
    public static bool IsQueryParamActiveAny(this NavigationManager nav, params string[] paramNames)
    {
        foreach (var paramName in paramNames)
        {
            var pName = paramName.ToLower();
            var paramKey = HttpUtility.ParseQueryString(new UriBuilder(nav.Uri).Query).AllKeys.SingleOrDefault(x => x == pName);
            if (paramKey != null && !string.IsNullOrEmpty(nav.GetQueryParamValue(paramKey)))
                return true;
        }

        return false;
    }

    /// <summary>
    /// A missing parameter splits into no items and gives false. With "?tags=red,blue" and prefix
    /// "bl", the result is true.
    /// </summary>
    public static bool GetQueryParamValueAnyStartsWith(this NavigationManager nav, string paramName, string startsWith, string separator = ",")
        => nav.GetQueryParamValue(paramName)
            .Split(separator)?
            .Where(x => !string.IsNullOrEmpty(x))
            .Any(x => x.StartsWith(startsWith)) ?? false;

    /// <summary>
    /// Without contains, the whole value is compared ignoring case. With contains, each separated
    /// item is compared instead. For "?size=S,M" and "m", the first gives false and the second
    /// true.
    /// </summary>
    public static bool GetQueryParamValueEquals(this NavigationManager nav, string paramName, string isEqualTo, bool contains = false, string separator = ",")
    {
        var param = nav.GetQueryParamValue(paramName);
        return contains 
            ? param.Split(separator)?
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Any(x => x.ToLower() == isEqualTo.ToLower()) ?? false
            : param.ToLower() == isEqualTo.ToLower();
    }

    /// <summary>
    /// The separator comes before the params list, so a caller must pass it explicitly before
    /// giving any candidates. Empty candidates are ignored, and no candidates gives false.
    /// </summary>
    public static bool GetQueryParamValueContains(this NavigationManager nav, string paramName, string separator = ",", params string[] isEqualToList)
    {
        var param = nav.GetQueryParamValue(paramName);
        var eList = isEqualToList
            .Where(x => !string.IsNullOrEmpty(x))
            .Select(x => x.ToLower());
        return param.Split(separator)?
            .Where(x => !string.IsNullOrEmpty(x))
            .Any(x => eList.Contains(x.ToLower())) ?? false;
    }
    
    public static T QueryAsObject<T>(this NavigationManager nav)
    {
        var q = HttpUtility.ParseQueryString(new UriBuilder(nav.Uri).Query);
        // Null and empty keys are dropped. The rest get an upper-case first letter and are matched
        // to property names whatever their case, and every value reaches T as a string.
        var paramQuery = q.Cast<string>()
                .Where(x => !string.IsNullOrEmpty(x))
                .ToDictionary(x => x.FirstCharToUpper(), x => q[x])
            .Serialize<Dictionary<string, string>>();
        // Keys with no matching property are ignored. Under these options, a property of T that is
        // not a string, such as an int, makes Deserialize throw.
        return JsonSerializer.Deserialize<T>(paramQuery, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    /// <summary>
    /// Values of a repeated key are first joined by commas and then split, so "?c=a&amp;c=b,d"
    /// gives (c,a), (c,b) and (c,d). Unlike the other helpers, empty items are kept here.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, string>> QueryAsKeyValues(
        this NavigationManager nav,
        string separator = ",")
    {
        var uri = new UriBuilder(nav.Uri);
        var q = HttpUtility.ParseQueryString(uri.Query);
        var keyArrayPair = new List<KeyValuePair<string, string>>();

        foreach (string key in q.AllKeys)
        {
            var list = q[key]?.Split(separator);
            if (list != null)
                foreach (var s in list)
                    keyArrayPair.Add(new KeyValuePair<string, string>(key, s));
        }

        return keyArrayPair;
    }
}
