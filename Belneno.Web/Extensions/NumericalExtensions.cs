/*
 * Helpers format seconds as time text, compare against nullable bounds, and gather digits from
 * text. They also round decimals to multiples, and cut decimal or double values to a number of
 * fraction digits. The cutting works on each value's current-culture text: it finds the culture's
 * decimal separator, keeps the requested digits after it through TrySubstring, and parses the
 * result back. The double overload first rewrites exponent notation into plain digits.
 */
using System.Globalization;

namespace Belneno.Web.Extensions;

public static class NumericalExtensions
{
    public static string GetTimeStringFromSeconds(this int seconds)
    {
        var timeSpan = TimeSpan.FromSeconds(seconds);
        var timeString = timeSpan.ToString();
        
        // TimeSpan text looks like "[d.]hh:mm:ss[.fffffff]". Searching from the first colon keeps
        // a day prefix such as "1." from being taken as a fraction.
        int decimalPlaces = timeString.IndexOf(':');
        decimalPlaces = timeString.IndexOf('.', decimalPlaces);
        // The eight spaces match the width of ".fffffff". Whole seconds print no fraction, so 3725
        // gives "01:02:05" plus eight spaces.
        if (decimalPlaces < 0)
            timeString += "        ";
        return timeString;
    }
    
    /// <summary>
    /// A null bound gives false, e.g. 5L.GreaterOrEquals(null).
    /// </summary>
    public static bool GreaterOrEquals(this long num, long? compare) => compare != null && num >= compare;
    public static bool GreaterOrEquals(this decimal num, decimal? compare) => compare != null && num >= compare;
    public static bool GreaterOrEquals(this int num, int? compare) => compare != null && num >= compare;

    public static long? ExtractLong(this string text)
    {
        // All digits are joined wherever they appear, so "A1-B23" gives 123 and "-5" gives 5. Text
        // with no digits, or more digits than fit in a long, gives null.
        var value = new string(text.Where(char.IsDigit).ToArray());
        return long.TryParse(value, out var num) ? num : null;
    }

    /// <summary>
    /// Convert decimal to fixed without rounding returns decimal
    /// </summary>
    public static decimal ToFixedWithoutRounding(this decimal value, int fractionsDigits)
    {
        var strValue = value.ToString();
        var fullStop = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        if (strValue.Contains(fullStop))
        {
            // For 12.3456 and 2 digits, the separator sits at 2 and the length is 5, so "12.34"
            // parses to 12.34. A value with fewer digits than requested passes through whole.
            if (!decimal.TryParse(TrySubstring(strValue, strValue.LastIndexOf(fullStop) + fractionsDigits + 1) ?? "0",
                    out var n)) return value;
            return n;
        }

        return value;
    }

    /// <summary>
    /// Convert double to fixed without rounding returns double
    /// </summary>
    public static double ToFixedWithoutRounding(this double value, int fractionsDigits)
    {
        var strValue = value.ToString();
        var fullStop = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        // double.ToString uses exponent form for very small or very large values, e.g. 1.5E-07. A
        // non-negative exponent returns the value unchanged.
        var expIndex = strValue.IndexOf('E');
        if (expIndex >= 0)
        {
            var exponent = int.Parse(strValue.Substring(expIndex + 1), CultureInfo.CurrentCulture);
            if (exponent >= 0) return value;
            var mantissa = strValue.Substring(0, expIndex);
            var negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            var digits = new string(mantissa.Where(char.IsDigit).ToArray());
            // For 1.5E-07: the exponent is -7 and the digits are "15", giving "0" + separator +
            // six zeros + "15", i.e. 0.00000015. Cut to 2 digits, that becomes 0.
            strValue = (mantissa.StartsWith(negativeSign) ? negativeSign : "") + "0" + fullStop +
                       new string('0', -exponent - 1) + digits;
        }
        if (strValue.Contains(fullStop))
        {
            if (!double.TryParse(TrySubstring(strValue, strValue.LastIndexOf(fullStop) + fractionsDigits + 1) ?? "0",
                    out var n)) return value;
            return n;
        }

        return value;
    }

    /// <summary>
    /// Rounds a value to the nearest multiple.
    /// </summary>
    public static decimal RoundToNearest(this decimal value, decimal multiple)
    {
        // A zero multiple throws DivideByZeroException. Math.Round rounds midpoints to even. 7.3
        // to 0.5 gives 14.6, then 15, then 7.5. 1.25 to 0.5 gives 2.5, then 2, then 1.0.
        decimal r = 1.0m / multiple;
        return Math.Round(value * r) / r;
    }

    /// <summary>
    /// Rounds a value up to the nearest half.
    /// </summary>
    public static decimal RoundUpToHalf(this decimal value) => Math.Ceiling(value * 2m) / 2m;

    /// <summary>
    /// Rounds toward positive infinity: 7.1 to 0.25 gives 7.25, and -7.1 gives -7.00. A zero step
    /// returns the input.
    /// </summary>
    public static decimal RoundUpToNearest(this decimal passednumber, decimal roundto) 
        => roundto == decimal.Zero ?  passednumber : Math.Ceiling(passednumber / roundto) * roundto;
    
    /// <summary>
    /// Rounds toward negative infinity: 7.1 to 0.25 gives 7.00, and -7.1 gives -7.25.
    /// </summary>
    public static decimal RoundDownToNearest(this decimal passednumber, decimal roundto) 
        => roundto == decimal.Zero ?  passednumber : Math.Floor(passednumber / roundto) * roundto;

    /// <summary>
    /// Input shorter than the requested length is returned whole. A null or empty input throws.
    /// </summary>
    private static string TrySubstring(string input, int length, int startIndex = 0)
    {
        if (string.IsNullOrEmpty(input))
            throw new ArgumentNullException(nameof(input));
        if (input.Length < length)
            return input;
        return input.Substring(startIndex, length);
    }
}
