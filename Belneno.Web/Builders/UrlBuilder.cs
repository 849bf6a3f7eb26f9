/*
 * Edits one URL held in a UriBuilder through chained calls, so Begin must run first because every
 * other member reads that builder. Query edits parse the current query into a name-value
 * collection, change it and write it back, lowercasing the names and values they set. SetPath
 * swaps the path and drops the query, and ToUrl renders the final string.
 */
using System.Web;

namespace Belneno.Web.Builders;

public class UrlBuilder : IUrlBuilder
{
    /// <summary>
    /// Holds the URL being edited; it stays null until Begin assigns it.
    /// </summary>
    private UriBuilder builder;
    public UrlBuilder Begin(string url)
    {
        builder = new UriBuilder(url);
        return this;
    }

    public UrlBuilder SetPath(string? newPath)
    {
        if (newPath == null)
        {
            return this;
        }

        // Paths are compared ignoring case, so "/Brand" against "/brand" keeps the current query
        // untouched.
        if (builder.Path?.ToLower() == newPath?.ToLower())
        {
            return this;
        }

        // Only reset query string if the path is different
        builder.Path = newPath?.ToLower();
        // Clearing here drops every parameter of the old path, so callers must set query values
        // after SetPath.
        builder.Query = string.Empty;

        return this;
    }

    public UrlBuilder UpsertQuery(string paramName, int paramValue)
    {
        return UpsertQuery(paramName, paramValue.ToString());
    }

    public UrlBuilder UpsertQuery(string paramName, string? paramValue)
    {
        if (string.IsNullOrEmpty(paramName))
        {
            return this;
        }

        // The parsed collection looks keys up ignoring case, so Remove with the caller's casing
        // still finds a key stored in lowercase.
        var queryCollection = HttpUtility.ParseQueryString(builder.Query);

        if (string.IsNullOrEmpty(paramValue))
        {
            queryCollection.Remove(paramName);
        }
        else
        {
            // Both parts are lowercased: UpsertQuery("Sort", "Medie") stores sort=medie and
            // replaces any earlier sort value.
            queryCollection[paramName.ToLower()] = paramValue.ToLower();
        }

        builder.Query = queryCollection.ToString()!;

        return this;
    }

    public UrlBuilder UpsertQuery(params KeyValuePair<string, string>[] keyValuePairs)
    {
        if (keyValuePairs == null || !keyValuePairs.Any())
        {
            return this;
        }

        // All pairs share one parse and one write-back and apply in order, so a later pair for the
        // same key wins, and a pair with an empty value removes its key.
        var queryCollection = HttpUtility.ParseQueryString(builder.Query);

        foreach (var keyValuePair in keyValuePairs)
        {
            var paramName = keyValuePair.Key;
            var paramValue = keyValuePair.Value;

            if (string.IsNullOrEmpty(paramValue))
            {
                queryCollection.Remove(paramName);
            }
            else
            {
                queryCollection[paramName.ToLower()] = paramValue.ToLower();
            }
        }

        builder.Query = queryCollection.ToString()!;
        return this;
    }

    public UrlBuilder UpsertQueryIf(bool condition, string paramName, string paramValue)
    {
        if (condition)
        {
            UpsertQuery(paramName, paramValue);
        }

        return this;
    }


    public UrlBuilder UpsertConcatQuery(string paramName, string valueToAdd, bool removeIfExists = true, string separator = ",")
    {
        if (string.IsNullOrEmpty(paramName) || string.IsNullOrEmpty(valueToAdd))
        {
            return this;
        }

        var queryCollection = HttpUtility.ParseQueryString(builder.Query);

        var paramValue = queryCollection[paramName] ?? string.Empty;

        // Empty items are dropped, so "a,,b" yields [a, b]. With type=a,b, adding "B" finds b and
        // removes it, leaving type=a; with removeIfExists false it appends instead, giving a,b,b.
        var values = paramValue.Split(separator).Where(x => !string.IsNullOrEmpty(x)).ToList();

        // The value is lowercased before matching, since stored items are lowercased.
        var valueExists = values.Any(x => x == valueToAdd.ToLower());

        if (removeIfExists && valueExists)
        {
            values.Remove(valueToAdd.ToLower());
        }
        else
        {
            values.Add(valueToAdd.ToLower());
        }

        var newValue = string.Join(separator, values);

        // Removing the last item leaves an empty join, so the key is dropped rather than kept with
        // no value.
        if (string.IsNullOrEmpty(newValue))
        {
            queryCollection.Remove(paramName);
        }
        else
        {
            queryCollection[paramName.ToLower()] = newValue;
        }

        builder.Query = queryCollection.ToString()!;

        return this;
    }


    public UrlBuilder RemoveKeyIf(bool condition, params string[] paramNames)
    {
        if (!condition)
        {
            return this;
        }

        var queryCollection = HttpUtility.ParseQueryString(builder.Query);

        foreach (var paramName in paramNames)
        {
            queryCollection.Remove(paramName);
        }

        builder.Query = queryCollection.ToString()!;

        return this;
    }


    internal UrlBuilder SetQueryString(string queryString)
    {
        // Replaces the query verbatim, with no parsing or lowercasing, unlike the public query
        // methods.
        builder.Query = queryString;

        return this;
    }

    public string ToUrl()
    {
        return builder.ToString();
    }
}
