/*
 * Performs a code-based login: a random state is put into the login URL, and the redirect brings
 * back a code plus that state in its query string. HandleRedirection checks the state, then posts
 * the code with the client id, secret and redirect URI from ISettingsProvider to the token
 * endpoint. The JSON reply becomes the AuthenticationToken. Settings are read only when the
 * redirect is handled, not at construction.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using System.Web;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Models;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication
{
    internal class LoginStrategy : ILoginStrategy
    {
        private readonly ISettingsProvider _settingsProvider;
        private readonly IUrlProvider _urlProvider;
        private readonly IHttpClientWrapper _httpClientWrapper;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly Guid _state;

        public LoginStrategy(
            ISettingsProvider settingsProvider, 
            IUrlProvider urlProvider, 
            IHttpClientWrapper httpClientWrapper, 
            IJsonSerializer jsonSerializer)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
            _httpClientWrapper = httpClientWrapper ?? throw new ArgumentNullException(nameof(httpClientWrapper));
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));

            _state = Guid.NewGuid();
            LoginUrl = _urlProvider.GetLoginUrl($"{_state}");
        }

        /// <summary>
        /// This constructor pins the state to a known value: the chained constructor builds
        /// LoginUrl from a random Guid, and both are then replaced.
        /// </summary>
        internal LoginStrategy(
            ISettingsProvider settingsProvider,
            IUrlProvider urlProvider,
            IHttpClientWrapper httpClientWrapper,
            IJsonSerializer jsonSerializer,
            Guid state) : this(
            settingsProvider,
            urlProvider,
            httpClientWrapper,
            jsonSerializer)
        {
            _state = state;
            LoginUrl = _urlProvider.GetLoginUrl($"{_state}");
        }

        public string LoginUrl { get; }

        public async Task<AuthenticationToken> HandleRedirection(string url)
        {
            var uri = new Uri(url);
            // This flow reads the query string, not the fragment as LegacyLoginStrategy does.
            var query = HttpUtility.ParseQueryString(uri.Query);

            // A missing or different state throws before any secret is sent.
            if (!string.Equals($"{_state}", query["state"], StringComparison.InvariantCultureIgnoreCase))
            {
                throw new SecurityException("Mismatching OAuth state parameter");
            }

            // Redirect URI must be the configured one; a missing code is passed on as null.
            var parameters = new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["client_id"] = _settingsProvider.ClientId,
                ["client_secret"] = _settingsProvider.ClientSecret,
                ["code"] = query["code"],
                ["redirect_uri"] = _settingsProvider.RedirectUri
            };

            // The HTTP call and the JSON parsing can both throw; nothing here catches them.
            var response = await _httpClientWrapper.PostAsync(_urlProvider.TokenEndpoint, parameters);
            return _jsonSerializer.Deserialize<AuthenticationToken>(response);
        }
    }
}
