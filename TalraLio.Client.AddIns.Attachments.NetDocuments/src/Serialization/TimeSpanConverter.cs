/*
 * Writes a TimeSpan as a number of milliseconds and reads it back the same way.
 */
using Newtonsoft.Json;
using System;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization
{
    class TimeSpanConverter : JsonConverter<TimeSpan>
    {
        public override void WriteJson(JsonWriter writer, TimeSpan value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // For example, 90 seconds is written as 90000, and fractional milliseconds survive as
            // a double.
            writer.WriteValue(value.TotalMilliseconds);
        }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            return TimeSpan.FromMilliseconds(Convert.ToDouble(reader.Value));
        }
    }
}
