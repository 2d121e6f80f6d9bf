/*
 * Stores TimeSpan values as a plain number of milliseconds and reads such numbers back; for
 * example, 1.5 seconds becomes 1500.
 */
using System;
using Newtonsoft.Json;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization
{
    internal class TimeSpanConverter : JsonConverter<TimeSpan>
    {
        public override void WriteJson(JsonWriter writer, TimeSpan value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(value.TotalMilliseconds);
        }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            return TimeSpan.FromMilliseconds(Convert.ToDouble(reader.Value));
        }
    }
}
