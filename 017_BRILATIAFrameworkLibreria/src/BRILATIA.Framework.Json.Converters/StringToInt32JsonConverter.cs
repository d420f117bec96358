/*
 * Reads an Int32 from either a JSON number or a JSON string and always writes it back as a plain
 * number. Strings are parsed with the invariant culture and NumberStyles.Integer, so " -7 " gives
 * -7.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Json.Converters
{
    /// <summary>Lee un Int32 que llega como número o como texto numérico.</summary>
    public class StringToInt32JsonConverter : JsonConverter<int>
    {
        public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.String)
            {
                // Non-numeric or out-of-range text throws FormatException or OverflowException.
                return int.Parse(reader.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            // Any other token, such as null or true, makes GetInt32 throw
            // InvalidOperationException.
            return reader.GetInt32();
        }

        public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }
}
