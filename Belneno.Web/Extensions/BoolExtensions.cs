namespace Belneno.Web.Extensions;

public static class BoolExtensions
{
    /// <summary>
    /// "true" or "false", as ARIA attributes expect.
    /// </summary>
    public static string ToLowerString(this bool value) => value ? "true" : "false";

    public static string IfNull(this bool? value, string ifNull, string otherwise) => value is null ? ifNull : otherwise;

    /// <summary>
    /// The value, or the given default when it is null.
    /// </summary>
    public static bool ValueOrDefault(this bool? value, bool defaultValue) => value ?? defaultValue;
}
