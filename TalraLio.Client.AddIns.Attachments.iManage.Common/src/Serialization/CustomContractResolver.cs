/*
 * Customizes Newtonsoft.Json contracts. The base resolver camel-cases property names, dictionary
 * keys are kept as written, TimeSpan values go through a milliseconds converter, and
 * DateTimeOffset values go through a converter that reads them back in local time. JsonSerializer
 * uses this resolver when its settings ask for the JS time-span format.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization
{
    internal class CustomContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonContract CreateContract(Type objectType)
        {
            var contract = base.CreateContract(objectType);
            // The converter is attached to the type's contract, so every TimeSpan member uses it
            // without needing attributes.
            if (objectType == typeof(TimeSpan))
            {
                contract.Converter = new TimeSpanConverter();
            }
            if (objectType == typeof(DateTimeOffset))
            {
                contract.Converter = new DateTimeOffsetConverter();
            }
            return contract;
        }

        /// <summary>
        /// Overrides the camel-casing of keys, so a key like "FileName" stays "FileName".
        /// </summary>
        protected override string ResolveDictionaryKey(string dictionaryKey)
        {
            return dictionaryKey;
        }
    }
    public class DateTimeOffsetConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Converts through UTC, so the result carries the local offset; expects the reader to
            // have parsed a DateTime.
            return new DateTimeOffset(((DateTime)reader.Value).ToUniversalTime()).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, DateTimeOffset value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Writes the value unchanged; the writer's date settings decide its text form.
            writer.WriteValue(value);
        }
    }
}
