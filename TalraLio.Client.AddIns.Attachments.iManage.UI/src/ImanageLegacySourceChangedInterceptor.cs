/*
 * Handles navigation to the configured redirect URI when the token arrives in the URL fragment. A
 * URL starting with the redirect URI plus #access_token= goes to the login strategy, and its token
 * becomes two session cookies for the server host, with the file picker URL as the next
 * destination. HandleSourceChanged blocks until that work ends, so a later GetWebViewSettings call
 * sees the result. Settings are returned only when the latest URL was such a redirect.
 */
using System;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageLegacySourceChangedInterceptor : SourceChangedInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;
        private Webview2Settings _webview2Settings;
        private readonly IUrlProvider _urlProvider;
        private readonly ILoginStrategy _loginStrategy;

        private const string BHAuthToken = "BHAuthToken";
        private readonly string _cookieServer = string.Empty;

        private readonly string _redirectUri;
        private bool _isRedirectUri;

        public ImanageLegacySourceChangedInterceptor(
            ISettingsProvider settingsProvider,
            IUrlProvider urlProvider,
            ILoginStrategy loginStrategy)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            UriMatch = _settingsProvider.RedirectUri + "*";
            _cookieServer = _settingsProvider.Server.Replace("https://", "").Replace("http://", "");
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
            _loginStrategy = loginStrategy ?? throw new ArgumentNullException(nameof(loginStrategy));
            _redirectUri = settingsProvider.RedirectUri.EndsWith("/") 
                ? settingsProvider.RedirectUri 
                : settingsProvider.RedirectUri + "/";
        }

        private async System.Threading.Tasks.Task SetupWebView2Settings(string url, string redirectUrl)
        {
            _webview2Settings = new Webview2Settings
            {
                RedirectUrl = redirectUrl
            };

            var tokenResult = await _loginStrategy.HandleRedirection(url);

            // Both cookies expire Expiration seconds after the current local time.
            _webview2Settings.AddCookie("X-Auth-Token", tokenResult.AccessToken, _cookieServer, "/", DateTime.Now.AddSeconds(tokenResult.Expiration), true);
            _webview2Settings.AddCookie(BHAuthToken, tokenResult.AccessToken, _cookieServer, "/", DateTime.Now.AddSeconds(tokenResult.Expiration), true);
        }

        public override string UriMatch { get; set; }

        public override Webview2Settings GetWebViewSettings()
        {
            if (_isRedirectUri && _webview2Settings != null)
            {
                return _webview2Settings;
            }

            return null;
        }

        public override void HandleSourceChanged(string url)
        {
            // Cleared for each new URL, so stale settings are not returned after navigating
            // elsewhere.
            _isRedirectUri = false;
            if (url.StartsWith(_redirectUri + "#access_token=", StringComparison.CurrentCultureIgnoreCase))
            {
                _isRedirectUri = true;
                // Task.Run moves the async setup onto a pool thread and Wait blocks the caller
                // until it completes. A failure from the strategy surfaces here as an
                // AggregateException.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await SetupWebView2Settings(url,
                        _urlProvider.FilePickerDialogUrl);
                }).Wait();
            }
        }
    }
}
