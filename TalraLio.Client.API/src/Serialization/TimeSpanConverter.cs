/*
 * Writes a TimeSpan as a JSON number of total milliseconds and reads it back, so 1.5 seconds
 * becomes 1500 and 1500 becomes 1.5 seconds.
 */
using System;
using Newtonsoft.Json;

namespace TalraLio.Client.API.Serialization
{
    internal class TimeSpanConverter : JsonConverter<TimeSpan>
    {
        public override void WriteJson(JsonWriter writer, TimeSpan value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(value.TotalMilliseconds);
        }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var converter = Convert.ToDouble(reader.Value);
            return TimeSpan.FromMilliseconds(converter);
        }
    }
}
