/*
 * Reads booleans sent as JSON strings and writes them back as the strings "true" or "false".
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Belneno.Web.Converters;

public class StringBoolConverter : JsonConverter<bool>
{
    /// <summary>
    /// bool.Parse accepts either letter case and throws on any other text; a JSON null or a bare
    /// true token also fails here.
    /// </summary>
    public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) 
        => bool.Parse(reader.GetString()!);

    public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
        => writer.WriteStringValue(value ? "true" : "false");
}
