/*
 * Reads JSON dates as DateTimeOffset values in the machine's local offset, and writes values back
 * unchanged.
 */
using Newtonsoft.Json;
using System;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization
{
    public class DateTimeOffsetConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Normalised to UTC first, so the result carries the local offset; for example, 09:00Z
            // read on a +02:00 machine becomes 11:00+02:00.
            return new DateTimeOffset(((DateTime)reader.Value).ToUniversalTime()).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, DateTimeOffset value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
    }
}
