namespace Belneno.Web.Extensions;

public static class BoolExtensions
{
    /// <summary>"true" or "false", as aria and data attributes want it.</summary>
    public static string ToLowerString(this bool value) => value ? "true" : "false";
}
