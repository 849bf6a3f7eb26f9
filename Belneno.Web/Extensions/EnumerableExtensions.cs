namespace Belneno.Web.Extensions;

public static class EnumerableExtensions
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T>? source) => source == null || !source.Any();

    /// <summary>
    /// The largest selected value, or defaultValue for a null or empty source.
    /// </summary>
    public static int MaxOrDefault<T>(this IEnumerable<T>? source, Func<T, int> selector, int defaultValue)
        => source.IsNullOrEmpty() ? defaultValue : source!.Max(selector);

    public static void AddIf<T>(this List<T> list, bool condition, T item)
    {
        if (condition) list.Add(item);
    }

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }

    /// <summary>
    /// The source followed by the other items; a null or empty other sequence adds nothing.
    /// </summary>
    public static IEnumerable<T> ConcatIfAny<T>(this IEnumerable<T> source, IEnumerable<T>? other)
        => other.IsNullOrEmpty() ? source : source.Concat(other!);

    public static IEnumerable<T> TakeLastIf<T>(this IEnumerable<T> source, bool condition, int count) => condition ? source.TakeLast(count) : source;

    /// <summary>Appends the second sequence only when the condition holds.</summary>
    public static IEnumerable<T> ConcatIf<T>(this IEnumerable<T> first, bool condition, IEnumerable<T>? second) =>
        condition && second != null ? first.Concat(second) : first;

    /// <summary>Adds the items when there are any, otherwise the defaults.</summary>
    public static void AddRangeIfAnyOrDefault<T>(this List<T> list, IEnumerable<T>? items, IEnumerable<T> defaults) =>
        list.AddRange(items?.Any() == true ? items : defaults);

    public static void ForEachIfAny<T>(this IEnumerable<T>? items, Action<T> action)
    {
        foreach (var item in items ?? Enumerable.Empty<T>())
        {
            action(item);
        }
    }
}
