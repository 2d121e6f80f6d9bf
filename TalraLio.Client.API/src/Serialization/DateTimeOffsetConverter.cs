using System;
using Newtonsoft.Json;

namespace TalraLio.Client.API.Serialization
{
    public class DateTimeOffsetConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Assumes the reader has already parsed the token as a DateTime. Converting through
            // UTC yields a value at the local offset.
            return new DateTimeOffset(((DateTime)reader.Value).ToUniversalTime()).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, DateTimeOffset value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
    }
}
