using System.Collections;
using System.Reflection;

namespace Belneno.Web.Extensions;

public static class ObjectExtensions
{
    /// <summary>
    /// The settable properties that have a value, as "?name=value&amp;…" with camelCase names and
    /// escaped values; a list gives its name once for each item. Nothing to send gives "".
    /// </summary>
    public static string ObjectAsQueryString(this object source)
    {
        var pairs = source.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .SelectMany(p =>
            {
                var name = char.ToLowerInvariant(p.Name[0]) + p.Name[1..];
                var value = p.GetValue(source);
                var values = value is IEnumerable list && value is not string ? list.Cast<object>() : new[] { value };
                return values.Where(v => v != null).Select(v => $"{name}={Uri.EscapeDataString(v!.ToString()!)}");
            })
            .ToList();

        return pairs.Any() ? "?" + string.Join("&", pairs) : string.Empty;
    }

    /// <summary>
    /// A new TChild holding the values of the parent's settable properties.
    /// </summary>
    public static TChild ToChild<TParent, TChild>(this TParent parent) where TChild : TParent, new()
    {
        var child = new TChild();
        foreach (var property in typeof(TParent).GetProperties().Where(p => p.CanRead && p.CanWrite))
            property.SetValue(child, property.GetValue(parent));
        return child;
    }

    /// <summary>
    /// A new TChild holding the values of the same-named settable properties of the parent.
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
}
