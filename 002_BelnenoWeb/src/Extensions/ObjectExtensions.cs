using System.Collections;
using System.Globalization;
using System.Text.Json;

namespace Belneno.Web.Extensions;

public static class ObjectExtensions
{
    /// <summary>
    /// The object's non-null properties as "?name=value&amp;…" with camelCase names; a list gives one
    /// pair per item. No properties set gives an empty string.
    /// </summary>
    public static string ObjectAsQueryString(this object obj)
    {
        var pairs = obj.GetType().GetProperties()
            .Where(p => p.GetIndexParameters().Length == 0)
            .Select(p => (Name: JsonNamingPolicy.CamelCase.ConvertName(p.Name), Value: p.GetValue(obj)))
            .Where(p => p.Value != null)
            .SelectMany(p => p.Value is IEnumerable list and not string
                ? list.Cast<object>().Select(item => (p.Name, Value: item))
                : new[] { p })
            .Select(p => $"{p.Name}={Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture) ?? "")}");

        string query = string.Join("&", pairs);
        return query.Length == 0 ? string.Empty : "?" + query;
    }

    public static string Serialize<T>(this T obj) => JsonSerializer.Serialize(obj);

    /// <summary>A new TChild with every settable property copied from the parent.</summary>
    public static TChild ToChild<TParent, TChild>(this TParent parent) where TChild : TParent, new()
    {
        var child = new TChild();
        foreach (var property in typeof(TParent).GetProperties().Where(p => p.CanRead && p.CanWrite))
        {
            property.SetValue(child, property.GetValue(parent));
        }
        return child;
    }
}
