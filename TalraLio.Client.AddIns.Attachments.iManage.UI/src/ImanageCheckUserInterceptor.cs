/*
 * Handles GET responses matched by ".check-user" by raising ShowWebBrowser the first time one
 * arrives, so the browser is shown once per interceptor instance. It also lazily builds WebView2
 * settings naming the BHAuthToken cookie scoped to the configured server.
 */
using System;
using System.Net;
using TalraLio.Shared.WebBrowserControl;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
	internal class ImanageCheckUserInterceptor : ResponseInterceptorBase
	{
		private bool _webBrowserVisible;
		private const string BHAuthToken = "BHAuthToken";
		private readonly string _cookieServer = string.Empty;

		public ImanageCheckUserInterceptor(ISettingsProvider settingsProvider)
		{
			string? server = settingsProvider?.Server;

			// A null provider and a provider whose Server is null both end up here, and both are
			// reported against settingsProvider.
			if (server is null)
			{
				throw new ArgumentNullException(nameof(settingsProvider));
			}

			_cookieServer = server;
			UriMatch = ".check-user";
		}

		public delegate void ShowWebBrowserEventHandler();

		public override string UriMatch { get; set; }
		public override HttpMethod[] Methods { get; } = { HttpMethod.Get };

		public event ShowWebBrowserEventHandler? ShowWebBrowser;

		public override string HandleResponse(int statusCode, Cookie cookie)
		{
			// The flag is set only after invoking, so later check-user responses never re-raise
			// the event; status code and cookie are ignored.
			if (_webBrowserVisible == false)
			{
				ShowWebBrowser?.Invoke();
				_webBrowserVisible = true;
			}

			return string.Empty;
		}

        private Webview2Settings? _webview2Settings;

        private void SetupWebView2Settings()
        {
            _webview2Settings = new Webview2Settings()
            {
                CookieName = BHAuthToken,
                CookieDomain = _cookieServer
            };
        }

        public override Webview2Settings? GetWebViewSettings()
        {
            // Built on the first call; later calls return that same instance.
            if (_webview2Settings is null)
            {
                SetupWebView2Settings();
            }

            return _webview2Settings;
        }
    }
}
