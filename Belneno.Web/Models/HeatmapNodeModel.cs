/*
 * Holds one heatmap cell whose text Value is parsed as a decimal and mapped to a shade between
 * white and red, with 50 as the full-strength point.
 */
namespace Belneno.Web.Models;

public class HeatmapNodeModel
{
    public string Name { get; set; } = null!;
    public string Code { get; set; } = null!;
    public string Value { get; set; } = null!;
    public string Path { get; set; } = null!;
    public decimal? ValueAsDecimal
    {
        get
        {
            if (!decimal.TryParse(Value, out decimal x))
                return null;
            return x;
        }
    }
    public string? FormattedValue => ValueAsDecimal?.ToString("0.##");
    public string? AlphaValue
    {
        get
        {
            if (ValueAsDecimal == null)
                return null;
            return (ValueAsDecimal.Value / 50).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    public int ColorStrength
    {
        get
        {
            // Strength is 255 − 255·v/50: 0 gives 255 (white), 25 gives 127 and 50 gives 0; values
            // outside 0–50 are not clamped, so 60 gives −51.
            if (ValueAsDecimal == null)
                return 0;
            return (int)(255 - (255 * (ValueAsDecimal.Value / 50)));
        }
    }
    public string ColorValue
    {
        get
        {
            // An unparseable or empty Value renders white.
            if (ValueAsDecimal == null)
                return "rgb(255, 255, 255)";
            return $"rgb(255, {ColorStrength}, {ColorStrength})";
        }
    }
}
