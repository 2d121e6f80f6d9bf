/*
 * Intercepts GET requests to the configured redirect URI during sign-in. A redirect with a code or
 * state query goes to the login strategy, and the resulting token becomes two session cookies on
 * the server host. The settings then send the browser on to the file picker URL. A request for the
 * bare redirect URI gets an empty 200 response. Handle must finish before GetWebViewSettings,
 * which returns only settings built by the latest Handle call that matched such a redirect.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Models;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageInterceptor : RequestInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;
        private Webview2Settings _webview2Settings;
        private readonly IUrlProvider _urlProvider;
        private readonly ILoginStrategy _loginStrategy;

        private const string BHAuthToken = "BHAuthToken";
        private readonly string _cookieServer = string.Empty;

        private readonly string _redirectUri;
        private bool _isRedirectUri;

        public ImanageInterceptor(
            ISettingsProvider settingsProvider,
            IUrlProvider urlProvider,
            ILoginStrategy loginStrategy)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            UriMatch = settingsProvider.RedirectUri + "*";
            _cookieServer = _settingsProvider.Server.Replace("https://", "").Replace("http://", "");
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
            _loginStrategy = loginStrategy ?? throw new ArgumentNullException(nameof(loginStrategy));
            // Normalized to end in a slash, so settings ending in .../cb and .../cb/ both give
            // .../cb/ as the base for the prefix checks below.
            _redirectUri = settingsProvider.RedirectUri.EndsWith("/")
                ? settingsProvider.RedirectUri
                : settingsProvider.RedirectUri + "/";
        }

        private async Task SetupWebView2Settings(string url, string redirectUrl)
        {
            _webview2Settings = new Webview2Settings
            {
                RedirectUrl = redirectUrl
            };

            // The strategy exchanges the full redirect URL for a token. Both cookies carry its
            // access token and expire Expiration seconds from now in local time, e.g. 3600 gives
            // one hour.
            var tokenResult = await _loginStrategy.HandleRedirection(url);

            _webview2Settings.AddCookie("X-Auth-Token", tokenResult.AccessToken, _cookieServer, "/", DateTime.Now.AddSeconds(tokenResult.Expiration), true);
            _webview2Settings.AddCookie(BHAuthToken, tokenResult.AccessToken, _cookieServer, "/", DateTime.Now.AddSeconds(tokenResult.Expiration), true);
        }

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods { get; } = { HttpMethod.Get };

        public override async Task<WebResourceResponse> Handle(
            IWebResourceRequest request,
            JsonSerializer jsonSerializer)
        {
            // Reset on every call, so settings from an earlier redirect are not returned after a
            // later unrelated request.
            _isRedirectUri = false;

            if (request.Uri.ToString().StartsWith(_redirectUri + "?code=", StringComparison.CurrentCultureIgnoreCase) || request.Uri.ToString().StartsWith(_redirectUri + "?state=", StringComparison.CurrentCultureIgnoreCase))
            {
                _isRedirectUri = true;
                await SetupWebView2Settings(request.Uri.ToString(),
                    _urlProvider.FilePickerDialogUrl);
            }
            else if (request.Uri.ToString().Equals(_redirectUri, StringComparison.CurrentCultureIgnoreCase))
            {
                // An exact match on the normalized redirect URI gets an empty OK response with no
                // headers.
                return WebResourceResponse.Create(HttpStatusCode.OK, "", (Dictionary<string, string>)null);
            }

            return null;
        }

        public override Webview2Settings GetWebViewSettings()
        {
            if (_isRedirectUri && _webview2Settings != null)
            {
                return _webview2Settings;
            }

            return null;
        }
    }
}
