/*
 * Watches GET responses from the server's session-info endpoint. A 401 returns the login
 * strategy's login URL. Any other status that comes with a cookie replaces the shared token
 * handler's AuthToken with that cookie's value and expiry. Browser settings that name BHAuthToken
 * with the server as domain are created on first request and reused.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageResourceResponseInterceptor : ResponseInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;
        private readonly IAuthTokenHandler _authTokenHandler;
        private readonly ILoginStrategy _loginStrategy;
        private Webview2Settings _webview2Settings;

        private const string BHAuthToken = "BHAuthToken";
        private readonly string _cookieServer = string.Empty;

        public ImanageResourceResponseInterceptor(ISettingsProvider settingsProvider,
            AuthTokenHandler authTokenHandler,
            ILoginStrategy loginStrategy)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _authTokenHandler = authTokenHandler ?? throw new ArgumentNullException(nameof(authTokenHandler));
            _loginStrategy = loginStrategy ?? throw new ArgumentNullException(nameof(loginStrategy));
            UriMatch = _settingsProvider.Server + "/work/web/startup/session-info";
            _cookieServer = _settingsProvider.Server;
        }

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods { get; } = { HttpMethod.Get };

        /// <summary>
        /// A 500 gets no special handling here and falls through to the cookie step. The result is
        /// the login URL for a 401 and an empty string otherwise.
        /// </summary>
        public override string HandleResponse(int statusCode, Cookie cookie)
        {
            if (statusCode == (int)HttpStatusCode.Unauthorized)
            {
                return _loginStrategy.LoginUrl;
            }

            if (cookie != null)
            {
                // With no cookie, the handler keeps whatever token it already had.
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
        /// Built once and returned unchanged on later calls.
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
