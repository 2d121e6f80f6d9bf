/*
 * Wraps Newtonsoft.Json's JsonConvert behind ISerializer and turns the project's own
 * JsonSerializerSettings flags into a Newtonsoft settings object. That object is built once, on
 * the first Serialize or Deserialize call, and reused afterwards. Changes to the flag object
 * therefore take effect only if made before that first call. Null input is rejected in both
 * directions.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization
{
    public class JsonSerializer : IJsonSerializer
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

            _settings = new Lazy<object>(() => CreateSettings(settings));
        }

        public string Serialize(object value)
        {
            // Routes through the generic overload with T as object, so the same null check and
            // settings apply.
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

        private Newtonsoft.Json.JsonSerializerSettings CreateSettings(JsonSerializerSettings settings)
        {
            // Dates are always converted to UTC. With the default flags the output uses ISO dates,
            // camel-case names, no nulls and no indentation, and unknown JSON members are skipped
            // rather than raising an error.
            return new Newtonsoft.Json.JsonSerializerSettings
            {
#pragma warning disable 0618
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                ContractResolver = settings.UseJsTimeSpanFormat ? (IContractResolver) new CustomContractResolver() : new DefaultContractResolver(), 
                DateFormatHandling = settings.UseIsoDateFormat ? DateFormatHandling.IsoDateFormat : DateFormatHandling.MicrosoftDateFormat,
                NullValueHandling = settings.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                MissingMemberHandling = settings.IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
                Formatting = settings.UseIndentation ? Formatting.Indented : Formatting.None
#pragma warning restore 0618
            };
        }
    }

    /// <summary>
    /// Flags read by CreateSettings; every flag defaults to true except indentation.
    /// </summary>
    public class JsonSerializerSettings
    {
        public bool UseIndentation { get; set; }
        /// <summary>
        /// Selects the custom resolver, which brings camel-case names as well as millisecond
        /// TimeSpans.
        /// </summary>
        public bool UseJsTimeSpanFormat { get; set; } = true;
        public bool UseIsoDateFormat { get; set; } = true;
        public bool IgnoreNullValues { get; set; } = true;
        public bool IgnoreMissingMembers { get; set; } = true;
    }
}
