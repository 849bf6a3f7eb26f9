using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Web;

namespace Belneno.Web.Extensions;

public static class CommonExtensions
{
    public static string UrlDecode(this string text) => HttpUtility.UrlDecode(text);

    /// <summary>
    /// "home" gives "Home"; null or empty text comes back as it is.
    /// </summary>
    public static string? FirstCharToUpper(this string? text)
        => string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text[1..];

    public static string Serialize<T>(this T value) => JsonSerializer.Serialize(value);

    public static T? Deserialize<T>(this string json) => JsonSerializer.Deserialize<T>(json);

    public static StringBuilder AppendIf(this StringBuilder builder, bool condition, string? value)
        => condition ? builder.Append(value) : builder;

    /// <summary>
    /// The public properties that have a value, as "?Name=value&amp;…" (values escaped; a list
    /// repeats its name once per item), or "" when none has a value.
    /// </summary>
    public static string ObjectAsQueryString(this object? obj)
    {
        if (obj is null)
        {
            return string.Empty;
        }

        var pairs = obj.GetType().GetProperties()
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .SelectMany(p => p.GetValue(obj) switch
            {
                null => Enumerable.Empty<string>(),
                string s => new[] { s },
                IEnumerable items => items.Cast<object>().Select(ToInvariantString),
                var value => new[] { ToInvariantString(value) }
            }, (p, value) => $"{p.Name}={Uri.EscapeDataString(value)}")
            .ToList();

        return pairs.Any() ? "?" + string.Join("&", pairs) : string.Empty;
    }

    private static string ToInvariantString(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

    /// <summary>
    /// A new TChild (a class derived from the parent's type) holding the values of the parent's
    /// properties.
    /// </summary>
    public static TChild ToChild<TChild>(this object parent) where TChild : new()
    {
        var child = new TChild();
        foreach (var property in parent.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite))
        {
            typeof(TChild).GetProperty(property.Name)?.SetValue(child, property.GetValue(parent));
        }

        return child;
    }

    public static IEnumerable<T> TakeLastIf<T>(this IEnumerable<T> source, bool condition, int count)
        => condition ? source.TakeLast(count) : source;

    public static bool IsNullOrEmpty<T>(this IEnumerable<T>? source) => source is null || !source.Any();

    /// <summary>
    /// SortDirections.Desc gives "desc".
    /// </summary>
    public static string ToLoweredString(this Enum value) => value.ToString().ToLower();

    public static string ToLowerString(this bool value) => value.ToString().ToLower();

    public static string IfNull(this bool? value, string ifNull, string otherwise) => value is null ? ifNull : otherwise;

    public static bool ValueOrDefault(this bool? value, bool defaultValue) => value ?? defaultValue;
}
