/*
 * Wraps Newtonsoft.Json behind the app's serializer interfaces. The constructor keeps the app's
 * own settings object. On the first Serialize or Deserialize call, the lazy field turns it into
 * Newtonsoft settings, and every later call reuses them. Dates are handled as UTC, and the app
 * flags choose the contract resolver, date format, null and missing-member handling, and
 * indentation.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Client.API.Serialization
{
    public class JsonSerializer : IJsonSerializer, ISerializer
    {
        /// <summary>
        /// The lambda holds the caller's settings object, and its flags are read only on first use.
        /// Changes made to it before the first call still apply, and later ones are ignored.
        /// </summary>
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

            _settings = new Lazy<object>(() => CreateSettings(settings));
        }

        public string Serialize(object value) => Serialize<object>(value);

        public string Serialize<T>(T value)
        {
            // Null is rejected up front, so a null value throws ArgumentNullException instead of
            // being written as JSON null.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var settings = _settings.Value as Newtonsoft.Json.JsonSerializerSettings;
            return JsonConvert.SerializeObject(value, settings);
        }

        public T Deserialize<T>(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var settings = _settings.Value as Newtonsoft.Json.JsonSerializerSettings;
            return JsonConvert.DeserializeObject<T>(value, settings);
        }

        private Newtonsoft.Json.JsonSerializerSettings CreateSettings(JsonSerializerSettings settings)
        {
            var newtonsoftSettings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                ContractResolver = settings.UseJsTimeSpanFormat ? (IContractResolver)new CustomContractResolver() : new DefaultContractResolver(),
                DateFormatHandling = settings.UseIsoDateFormat ? DateFormatHandling.IsoDateFormat : DateFormatHandling.MicrosoftDateFormat,
                NullValueHandling = settings.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                MissingMemberHandling = settings.IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
                Formatting = settings.UseIndentation ? Formatting.Indented : Formatting.None
            };

            return newtonsoftSettings;
        }
    }
}
