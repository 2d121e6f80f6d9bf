/*
 * Makes the hidden browser visible the first time a login-related page responds. Only the first
 * matching response on an instance raises ShowWebBrowser, through the WPF dispatcher when an
 * application exists. HandleResponse returns an empty string in every case. Its settings name the
 * BHAuthToken cookie with the configured server as domain and are built once.
 */
using System;
using System.Net;
using System.Windows;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageLoginInterceptor : ResponseInterceptorBase
    {
        private bool _webBrowserVisible;
        private Webview2Settings _webview2Settings;
        private const string BHAuthToken = "BHAuthToken";
        private readonly string _cookieServer = string.Empty;

        public ImanageLoginInterceptor(ISettingsProvider settingsProvider)
        {
            _cookieServer = settingsProvider?.Server ?? throw new ArgumentNullException(nameof(settingsProvider));
            // The alternatives are //login, login/imanagework and /check-user, each preceded by
            // any one character.
            UriMatch = @".((//login)|(login/imanagework)|(/check-user))";
        }

        public delegate void ShowWebBrowserEventHandler();

        public override string UriMatch { get; set; }
        public override HttpMethod[] Methods { get; } = { HttpMethod.Get };

        public override string HandleResponse(int statusCode, Cookie cookie)
        {
            // The flag is set right after queueing, so later responses skip this block even if the
            // queued handler has not run yet.
            if (!_webBrowserVisible)
            {
                if (Application.Current == null)
                {
                    ShowWebBrowser?.Invoke();
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                ShowWebBrowser?.Invoke();
                            }));
                }

                _webBrowserVisible = true;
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
        /// Created on first call and reused after that.
        /// </summary>
        public override Webview2Settings GetWebViewSettings()
        {
            if (_webview2Settings == null)
            {
                SetupWebView2Settings();
            }

            return _webview2Settings;
        }

        public event ShowWebBrowserEventHandler ShowWebBrowser;
    }
}
