/*
 * Reads a date that the reader has already parsed into a DateTime and returns it as a
 * DateTimeOffset at the local offset; writing hands the value straight to the writer.
 */
using Newtonsoft.Json;
using System;

namespace TalraLio.Client.Oidc.Serialization
{
    public class DateTimeOffsetConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            return new DateTimeOffset(((DateTime)reader.Value).ToUniversalTime()).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, DateTimeOffset value, Newtonsoft.Json.JsonSerializer serializer)
        {
           writer.WriteValue(value);
        }
    }
}
