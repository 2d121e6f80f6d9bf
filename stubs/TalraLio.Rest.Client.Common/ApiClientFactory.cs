// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// builds the Refit clients that the REST client parts (Org, Files, Tasks) hold as generated code.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Refit;
using TalraLio.Rest.Client.Common.Contracts;

namespace TalraLio.Rest.Client.Common.Factories
{
    /// <summary>
    /// Creates clients for <typeparamref name="T"/> at the address the settings provider gives, sending the
    /// access token as the bearer token.
    /// </summary>
    public class ApiClientFactory<T> : IApiClientFactory<T> where T : IApiContract
    {
        private readonly IApiClientSettingsProvider _settingsProvider;
        private readonly IAccessTokenProvider _accessTokenProvider;

        public ApiClientFactory(IApiClientSettingsProvider settingsProvider, IAccessTokenProvider accessTokenProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _accessTokenProvider = accessTokenProvider;
        }

        public T Create()
        {
            var setting = _settingsProvider.Get(typeof(T)) ?? throw new InvalidOperationException($"No client settings for {typeof(T).Name}.");
            return RefitClients.Create<T>(setting, _accessTokenProvider);
        }
    }

    /// <summary>Creates clients without an access token, all at one base address.</summary>
    public class BasicApiClientFactory : IBasicApiClientFactory
    {
        private readonly Uri _baseAddress;

        public BasicApiClientFactory(Uri baseAddress)
        {
            _baseAddress = baseAddress ?? throw new ArgumentNullException(nameof(baseAddress));
        }

        public T Create<T>() where T : IApiContract =>
            RefitClients.Create<T>(new ApiClientSetting { BaseAddress = _baseAddress }, null);
    }

    /// <summary>
    /// Builds a client from the Refit implementation that the contract's assembly holds
    /// (Refit.Implementation.Generated+{namespace without dots}{interface name}), with the reflection request
    /// builder, a Json.NET serializer (JSON patch documents and enum names) and the bearer token. A value of type
    /// object (a task's data field value) is read as System.Text.Json reads it, a JsonElement with its text as sent,
    /// which the client's REST task mapping (018 DataFieldMapper) takes apart.
    /// </summary>
    public static class RefitClients
    {
        private sealed class JsonElementConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(object);
            public override bool CanWrite => false;
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.TokenType == JsonToken.Null ? null : System.Text.Json.JsonDocument.Parse(Newtonsoft.Json.Linq.JToken.Load(reader).ToString(Formatting.None)).RootElement.Clone();
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        public static RefitSettings CreateSettings(IAccessTokenProvider accessTokenProvider)
        {
            var json = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DateParseHandling = DateParseHandling.None };
            json.Converters.Add(new StringEnumConverter());
            json.Converters.Add(new JsonElementConverter());
            var settings = new RefitSettings(new NewtonsoftJsonContentSerializer(json));
            if (accessTokenProvider != null)
            {
                settings.AuthorizationHeaderValueGetter = (request, cancellationToken) => new ValueTask<string>(accessTokenProvider.GetAsync(cancellationToken));
            }
            return settings;
        }

        public static T Create<T>(ApiClientSetting setting, IAccessTokenProvider accessTokenProvider) where T : IApiContract
        {
            var client = new HttpClient { BaseAddress = setting.BaseAddress };
            if (setting.Timeout.HasValue)
            {
                client.Timeout = setting.Timeout.Value;
            }
            return Create<T>(client, CreateSettings(accessTokenProvider));
        }

        public static T Create<T>(HttpClient client, RefitSettings settings) where T : IApiContract
        {
            var contract = typeof(T);
            var implementationName = "Refit.Implementation.Generated+" + contract.Namespace?.Replace(".", string.Empty) + contract.Name;
            var implementation = contract.Assembly.GetType(implementationName);
            if (implementation == null)
            {
                return RestService.For<T>(client, settings);
            }
            return (T)Activator.CreateInstance(implementation, client, RequestBuilder.ForType<T>(settings));
        }
    }
}
