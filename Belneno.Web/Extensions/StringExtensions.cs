using System.Text.Json;
using System.Web;

namespace Belneno.Web.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Raises the first letter only, e.g. "city news" gives "City news"; null and empty stay as
    /// they are.
    /// </summary>
    public static string? FirstCharToUpper(this string? text)
        => string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text[1..];

    /// <summary>
    /// Each space-separated word with its first letter in upper case, e.g. "audience stats" gives "Audience Stats".
    /// </summary>
    public static string CapitalizeWords(this string text) =>
        string.Join(' ', text.Split(' ').Select(word => word.FirstCharToUpper()));

    public static string UrlDecode(this string text) => HttpUtility.UrlDecode(text);

    public static string Serialize<T>(this T value) => JsonSerializer.Serialize(value);

    /// <summary>JSON to T; property names match regardless of case.</summary>
    public static T Deserialize<T>(this string json) =>
        JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;

    public static string SwedishCharactersToEnglish(this string text) => text
        .Replace('å', 'a').Replace('ä', 'a').Replace('ö', 'o')
        .Replace('Å', 'A').Replace('Ä', 'A').Replace('Ö', 'O');

    /// <summary>Splits only when the condition holds; otherwise null.</summary>
    public static string[]? SplitIf(this string value, bool condition, char separator) =>
        condition ? value.Split(separator) : null;
}
