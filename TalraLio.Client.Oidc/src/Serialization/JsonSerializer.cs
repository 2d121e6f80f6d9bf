/*
 * Serializes through Newtonsoft.Json with settings built lazily, on first use, from this library's
 * own JsonSerializerSettings; the fully qualified Newtonsoft names keep the two same-named
 * settings types apart. Null input throws in both directions.
 */
using System;
using Newtonsoft.Json;

namespace TalraLio.Client.Oidc.Serialization
{
    public class JsonSerializer: IJsonSerializer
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

            // The supplied settings object is read only when the Lazy first runs, so changes made
            // to it before the first call still take effect and later ones don't.
            _settings = new Lazy<object>(() => CreateSettings(settings));
        }

        public string Serialize(object value)
        {
            // Routes through the generic overload with T as object, so the runtime type drives
            // serialization.
            return Serialize<object>(value);
        }

        public string Serialize<T>(T value)
        {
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

        /// <summary>
        /// Defaults give camel case with millisecond TimeSpans, ISO dates, omitted nulls, tolerated
        /// unknown members and compact output; date times are normalized to UTC.
        /// </summary>
        private Newtonsoft.Json.JsonSerializerSettings CreateSettings(JsonSerializerSettings settings)
        {
            return new Newtonsoft.Json.JsonSerializerSettings
            {
                 DateTimeZoneHandling = DateTimeZoneHandling.Utc,

                ContractResolver = settings.UseJsTimeSpanFormat
                    ? new CustomContractResolver()
                    : new Newtonsoft.Json.Serialization.DefaultContractResolver(),

                DateFormatHandling = settings.UseIsoDateFormat ? DateFormatHandling.IsoDateFormat : DateFormatHandling.MicrosoftDateFormat,
                NullValueHandling = settings.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                MissingMemberHandling = settings.IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
                
                Formatting = settings.UseIndentation ? Formatting.Indented : Formatting.None,
            };
        }
    }
}
