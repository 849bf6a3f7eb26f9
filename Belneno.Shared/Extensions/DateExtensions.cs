using System;
using System.Linq;

namespace Belneno.Shared.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// A timestamp in Unix milliseconds, wrapped or not (e.g. "/Date(0)/"), as "yyyy-MM-dd" in
        /// UTC; text without digits gives an empty string.
        /// </summary>
        public static string ExtractTimestampToDate(this string text)
        {
            var digits = new string((text ?? string.Empty).Where(char.IsDigit).ToArray());
            return long.TryParse(digits, out var ms) ? DateTimeOffset.FromUnixTimeMilliseconds(ms).ToString("yyyy-MM-dd") : string.Empty;
        }
    }
}
