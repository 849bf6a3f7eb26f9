/*
 * Reads JSON numbers as decimals cut, not rounded, to two fraction digits (3.14159 becomes 3.14,
 * -2.999 becomes -2.99), and writes decimals back unchanged.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Belneno.Web.Extensions;

namespace Belneno.Web.Converters;

public class DecimalJsonConverter : JsonConverter<decimal>
{
    public override decimal Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => reader.GetDecimal().ToFixedWithoutRounding(2);

    public override void Write(Utf8JsonWriter writer, decimal value,
        JsonSerializerOptions options) => writer.WriteNumberValue(value);
}
