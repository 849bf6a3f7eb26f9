namespace Belneno.Web.Extensions;

public static class BoolExtensions
{
    /// <summary>
    /// "true" or "false", as ARIA attributes expect.
    /// </summary>
    public static string ToLowerString(this bool value) => value ? "true" : "false";
}
