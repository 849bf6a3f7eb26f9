using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Belneno.Web.Extensions;

public static class StringBuilderExtensions
{
    public static StringBuilder AppendIf(this StringBuilder sb, bool condition, string value) => condition ? sb.Append(value) : sb;

    public static StringBuilder AppendIfElse(this StringBuilder sb, bool condition, string value, string elseValue) => sb.Append(condition ? value : elseValue);
}

public static class EnumerableExtensions
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T>? source) => source is null || !source.Any();

    public static IEnumerable<T> ConcatIfAny<T>(this IEnumerable<T> source, IEnumerable<T>? other) => other.IsNullOrEmpty() ? source : source.Concat(other!);

    public static IEnumerable<T> TakeLastIf<T>(this IEnumerable<T> source, bool condition, int count) => condition ? source.TakeLast(count) : source;

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }
}

public static class ObjectExtensions
{
    /// <summary>
    /// "?name=value&amp;…" from the object's settable public properties that have a value; a list
    /// gives its name once per item. Empty when nothing is set.
    /// </summary>
    public static string ObjectAsQueryString(this object obj)
    {
        var pairs = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .SelectMany(p => p.GetValue(obj) switch
            {
                null => Enumerable.Empty<(string, object)>(),
                string s => new[] { (p.Name, (object)s) },
                IEnumerable list => list.Cast<object>().Where(x => x is not null).Select(x => (p.Name, x)),
                var v => new[] { (p.Name, v) },
            })
            .Select(x => $"{char.ToLowerInvariant(x.Item1[0])}{x.Item1[1..]}={Uri.EscapeDataString(Convert.ToString(x.Item2, CultureInfo.InvariantCulture) ?? "")}")
            .ToList();
        return pairs.Count == 0 ? "" : "?" + string.Join("&", pairs);
    }
}

public static class EnumExtensions
{
    /// <summary>
    /// A type code character as the enum member of that number, e.g. 'D' (68) gives Digital.
    /// </summary>
    public static T ToEnum<T>(this char code) where T : struct, Enum => (T)Enum.ToObject(typeof(T), (int)code);

    public static string GetDescription(this Enum value) =>
        value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
}

public static class StringExtensions
{
    public static string SwedishCharactersToEnglish(this string text) => text
        .Replace('å', 'a').Replace('ä', 'a').Replace('ö', 'o')
        .Replace('Å', 'A').Replace('Ä', 'A').Replace('Ö', 'O');
}
