/*
 * Handles responses to the server's startup init-data request. A 401 sends the browser to the
 * login strategy's login URL, and a 500 raises a login failure. Any other status stores the
 * supplied cookie as the current auth token. Browser settings that name the BHAuthToken cookie,
 * with the server as its domain, are built on first request and then reused.
 */
using System;
using System.Net;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Properties;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class Imanage500ResourceResponseInterceptor : ResponseInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;
        private readonly IAuthTokenHandler _authTokenHandler;
        private readonly ILoginStrategy _loginStrategy;
        private Webview2Settings _webview2Settings;

        private const string BHAuthToken = "BHAuthToken";
        private readonly string _cookieServer = string.Empty;

        public Imanage500ResourceResponseInterceptor(ISettingsProvider settingsProvider,
            ILoginStrategy loginStrategy,
            AuthTokenHandler authTokenHandler)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _loginStrategy = loginStrategy ?? throw new ArgumentNullException(nameof(loginStrategy));
            _authTokenHandler = authTokenHandler ?? throw new ArgumentNullException(nameof(authTokenHandler));
            UriMatch = _settingsProvider.Server + "/work/web/startup/init-data";
            _cookieServer = _settingsProvider.Server;
        }

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods { get; } = { HttpMethod.Get };

        /// <summary>
        /// Checks run in order, so a 401 or 500 returns or throws before any cookie is read. The
        /// result is the login URL for a 401 and an empty string otherwise.
        /// </summary>
        public override string HandleResponse(int statusCode, Cookie cookie)
        {
            if (statusCode == (int) HttpStatusCode.Unauthorized)
            {
                return _loginStrategy.LoginUrl;
            }

            if (statusCode == (int) HttpStatusCode.InternalServerError)
            {
                throw new Exception(Resources.LoginFailed);
            }

            if (cookie != null)
            {
                // A null cookie leaves the previous token in place; otherwise the cookie's value
                // and expiry go into a new AuthToken that replaces the old one.
                _authTokenHandler.AuthToken = new AuthToken(cookie.Value, cookie.Expires);
            }

            return string.Empty;
        }

        private void SetupWebView2Settings()
        {
            _webview2Settings = new Webview2Settings
            {
                CookieName = BHAuthToken,
                CookieDomain = _cookieServer
            };
        }

        /// <summary>
        /// Built on the first call; later calls return the same instance.
        /// </summary>
        public override Webview2Settings GetWebViewSettings()
        {
            if (_webview2Settings == null)
            {
                SetupWebView2Settings();
            }

            return _webview2Settings;
        }
    }
}
