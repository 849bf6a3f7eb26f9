/*
 * A timestamped chart value that System.Text.Json serializes under the short property names "t"
 * and "y".
 */
using System.Text.Json.Serialization;

namespace Belneno.Web.Models
{
    public class ChartTimeLineData<T>
    {
        [JsonPropertyName("t")]
        public DateTime Date { get; set; }
        [JsonPropertyName("y")]
        public T Value { get; set; }
    }
}
