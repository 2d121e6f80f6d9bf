/*
 * Wraps Json.NET behind IJsonSerializer. The project's own JsonSerializerSettings is turned into
 * Json.NET settings lazily on first use and reused afterwards. Both directions reject a null
 * argument with ArgumentNullException.
 */
using Newtonsoft.Json;
using System;
using JsonSerializationSettings = Newtonsoft.Json.JsonSerializerSettings;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization
{
    public class JsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Typed as object and cast back with as. It holds Json.NET settings, which the alias
        /// JsonSerializationSettings names to keep them apart from this project's
        /// JsonSerializerSettings.
        /// </summary>
        private readonly Lazy<object> _settings;

        /// <summary>
        /// Default settings mean camel case with millisecond TimeSpan, ISO dates, nulls dropped,
        /// unknown members ignored and no indentation.
        /// </summary>
        public JsonSerializer() : this(new JsonSerializerSettings())
        { }

        public JsonSerializer(JsonSerializerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The caller's settings object is read on the first Serialize or Deserialize, not
            // here, so changes made to it before then still take effect.
            _settings = new Lazy<object>(() => CreateSettings(settings));
        }

        public string Serialize(object value)
        {
            // Goes through the generic overload with T as object, and Json.NET still serializes
            // the value's runtime type.
            return Serialize<object>(value);
        }

        public string Serialize<T>(T value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var settings = _settings.Value as JsonSerializationSettings;
            return JsonConvert.SerializeObject(value, settings);
        }

        public T Deserialize<T>(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var settings = _settings.Value as JsonSerializationSettings;
            return JsonConvert.DeserializeObject<T>(value, settings);
        }

        private JsonSerializationSettings CreateSettings(JsonSerializerSettings settings)
        {
            // All dates are normalised to UTC. Turning IgnoreMissingMembers off makes unknown JSON
            // properties throw during Deserialize.
            return new JsonSerializationSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                ContractResolver = settings.UseJsTimeSpanFormat ? new CustomContractResolver() : new Newtonsoft.Json.Serialization.DefaultContractResolver(),
                DateFormatHandling = settings.UseIsoDateFormat ? DateFormatHandling.IsoDateFormat : DateFormatHandling.MicrosoftDateFormat,
                NullValueHandling = settings.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                MissingMemberHandling = settings.IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
                Formatting = settings.UseIndentation ? Formatting.Indented : Formatting.None
            };
        }
    }
}
