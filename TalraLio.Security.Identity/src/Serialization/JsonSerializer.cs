/*
 * Serializes objects with Newtonsoft.Json, using options translated from the project's own
 * JsonSerializerSettings. The Newtonsoft settings are built on the first Serialize call and reused
 * for every later call.
 */
using Newtonsoft.Json;
using System;

namespace TalraLio.Security.Identity.Serialization
{
	internal class JsonSerializer : IJsonSerializer
	{
		private readonly Lazy<object> _settings;

		public JsonSerializer() : this(new JsonSerializerSettings())
		{
		}

		public JsonSerializer(JsonSerializerSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException(nameof(settings));
			}

			// Lazy defers CreateSettings until first use, and in its default mode it builds the
			// settings only once, even across threads.
			_settings = new Lazy<object>(() => CreateSettings(settings));
		}

		public string Serialize<T>(T value)
		{
			// Null input is rejected rather than written as the JSON literal null.
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			var nativeSettings = _settings.Value as Newtonsoft.Json.JsonSerializerSettings;

			return JsonConvert.SerializeObject(value, nativeSettings);
		}

		private Newtonsoft.Json.JsonSerializerSettings CreateSettings(JsonSerializerSettings settings)
		{
			return new Newtonsoft.Json.JsonSerializerSettings
			{
				DateTimeZoneHandling = DateTimeZoneHandling.Utc,
				ContractResolver = settings.UseJsTimeSpanFormat ? (Newtonsoft.Json.Serialization.IContractResolver)new CustomContractResolver() : new Newtonsoft.Json.Serialization.DefaultContractResolver(),
				DateFormatHandling = settings.UseIsoDateFormat ? DateFormatHandling.IsoDateFormat : DateFormatHandling.MicrosoftDateFormat,
				NullValueHandling = settings.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
				MissingMemberHandling = settings.IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
				Formatting = settings.UseIndentation ? Formatting.Indented : Formatting.None
			};
		}
	}
}
