/*
 * Newtonsoft.Json converter that reads JSON dates as DateTimeOffset values in the machine's local
 * offset, and writes values back with their offset unchanged.
 */
using System;
using Newtonsoft.Json;

namespace TalraLio.Security.Identity.Serialization
{
	internal class DateTimeOffsetConverter : JsonConverter<DateTimeOffset>
	{
		public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// The reader must already have parsed the token as a DateTime. ToUniversalTime treats
			// an Unspecified kind as local time.
			return new DateTimeOffset(((DateTime) reader.Value).ToUniversalTime()).ToLocalTime();
		}

		public override void WriteJson(JsonWriter writer, DateTimeOffset value, Newtonsoft.Json.JsonSerializer serializer)
		{
			writer.WriteValue(value);
		}
	}
}
