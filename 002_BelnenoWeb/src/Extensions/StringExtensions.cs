using System.Text.Json;
using System.Web;

namespace Belneno.Web.Extensions;

public static class StringExtensions
{
    /// <summary>"platform" gives "Platform"; null and empty stay as they are.</summary>
    public static string FirstCharToUpper(this string value) =>
        string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value[1..];

    public static string UrlDecode(this string value) => HttpUtility.UrlDecode(value);

    /// <summary>Splits only when the condition holds; otherwise null.</summary>
    public static string[]? SplitIf(this string value, bool condition, char separator) =>
        condition ? value.Split(separator) : null;

    /// <summary>JSON to T; property names match regardless of case.</summary>
    public static T Deserialize<T>(this string json) =>
        JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;
}
