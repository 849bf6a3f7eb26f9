using System.Text.Json.Serialization;

namespace Belneno.Web.Models.Charts
{
    /// <summary>
    /// Chart.js 2 options; unset (null) values are left out by the page. Tooltips and Scales
    /// always exist so the options builder can write into them.
    /// </summary>
    public class ChartOptions
    {
        public HoverOpt Hover { get; set; }
        public LegendOpt Legend { get; set; }
        public Tooltips Tooltips { get; set; } = new();
        public Scales Scales { get; set; } = new();
        public double? AspectRatio { get; set; }
        public int? CutoutPercentage { get; set; }
    }

    public class BarChartOptions : ChartOptions { }

    public class PieChartOptions : ChartOptions { }

    public class DoughnutChartOptions : ChartOptions { }

    public class HoverOpt
    {
        public string Mode { get; set; }
    }

    public class LegendOpt
    {
        public bool? Display { get; set; }
        public string Position { get; set; }
    }

    /// <summary>
    /// With IsCustom the callbacks, written as JavaScript function source, are used by the page.
    /// </summary>
    public class Tooltips
    {
        public bool? Enabled { get; set; }
        public bool IsCustom { get; set; }
        [JsonPropertyName("callbacks")]
        public TooltipCallbackDefinition TooltipCallbacks { get; set; }
        public bool? DisplayColors { get; set; }
        public int? TitleFontSize { get; set; }
    }

    public class TooltipCallbackDefinition
    {
        public string Title { get; set; }
        public string Label { get; set; }
    }

    public class Scales
    {
        public List<AxesOpt> XAxes { get; set; }
        public List<AxesOpt> YAxes { get; set; }
    }

    public class AxesOpt
    {
        public string Type { get; set; }
        public bool? Stacked { get; set; }
        [JsonPropertyName("gridLines")]
        public GridLineOpt GridLine { get; set; } = new();
        [JsonPropertyName("ticks")]
        public TickOpt Tick { get; set; }
        public TimeOpt Time { get; set; }
    }

    public class GridLineOpt
    {
        public bool? Display { get; set; }
    }

    /// <summary>
    /// Format ("units" or "thousands") and Callback (JavaScript function source) are turned into
    /// the tick callback by the page.
    /// </summary>
    public class TickOpt
    {
        public bool? BeginAtZero { get; set; }
        public int? Min { get; set; }
        public int? Max { get; set; }
        public int? MaxTicksLimit { get; set; }
        public float? StepSize { get; set; }
        public string Format { get; set; }
        public string Callback { get; set; }
    }

    public class TimeOpt
    {
        public string Unit { get; set; }
        public float? StepSize { get; set; }
        public DisplayFormatOpt DisplayFormats { get; set; }
    }

    public class DisplayFormatOpt
    {
        public string Year { get; set; }
        public string Week { get; set; }
    }
}
