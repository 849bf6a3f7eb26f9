/*
 * Contract for a fluent URL editor: Begin loads a URL, later calls change its path or query and
 * return the builder for chaining, and ToUrl renders the result.
 */
namespace Belneno.Web.Builders;

public interface IUrlBuilder
{
	UrlBuilder Begin(string url);

	UrlBuilder SetPath(string? newPath);

	UrlBuilder UpsertQuery(string paramName, string? paramValue);

	UrlBuilder UpsertQuery(params KeyValuePair<string, string>[] keyValuePairs);

	UrlBuilder UpsertQueryIf(bool condition, string paramName, string paramValue);

	UrlBuilder UpsertConcatQuery(string paramName, string valueToAdd, bool removeIfExists = true, string separator = ",");

	UrlBuilder RemoveKeyIf(bool condition, params string[] paramNames);

	string ToUrl();
}
