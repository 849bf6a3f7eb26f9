using System.Text.Json.Serialization;

namespace Belneno.Web.Models.Charts
{
    /// <summary>
    /// The config handed to the "loadChart" JS function; Type is the chart kind, set by each
    /// subclass.
    /// </summary>
    public class ChartConfig<T>
    {
        public string Type { get; set; }
        public ChartData<T> Data { get; set; }
        public ChartOptions Options { get; set; }
    }

    public class ChartModel<T>
    {
        public List<string> Labels { get; set; }
        public List<ChartDataset<T>> Datasets { get; set; }
    }

    public class ChartData<T> : ChartModel<T>
    {
    }

    /// <summary>
    /// Holds every dataset setting, as the config serializes the datasets under this type.
    /// IsSingleColor makes the page use the first colour for the whole dataset.
    /// </summary>
    public class ChartDataset<T>
    {
        public string Label { get; set; }
        public List<T> Data { get; set; }
        [JsonPropertyName("backgroundColor")]
        public List<string> BackgroundColors { get; set; }
        [JsonPropertyName("borderColor")]
        public List<string> BorderColors { get; set; }
        public bool? Fill { get; set; }
        public bool IsSingleColor { get; set; }
        public float? BarPercentage { get; set; }
        public int? MaxBarThickness { get; set; }
    }

    public class AbcSubclassesChartDataset<T> : ChartDataset<T>
    {
    }
}
