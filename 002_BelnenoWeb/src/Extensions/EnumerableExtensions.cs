namespace Belneno.Web.Extensions;

public static class EnumerableExtensions
{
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

    /// <summary>True for null or no items; strings count as sequences of characters.</summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T>? items) => items == null || !items.Any();
}
