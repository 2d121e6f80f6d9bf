/*
 * Watches for navigation to the server's authorize-error pages and forwards each matching URL to
 * SourceChanged subscribers as LoadingStateChangedEventArgs. When a WPF application exists, the
 * event is raised later on its dispatcher thread. Without one, it is raised at once on the
 * caller's thread.
 */
using System;
using System.Windows;

using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Client.AddIns.Attachments.iManage.UI.WebBrowsing;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageAuthorizationErrorInterceptor : SourceChangedInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;

        public event EventHandler<LoadingStateChangedEventArgs> SourceChanged;

        public ImanageAuthorizationErrorInterceptor(
            ISettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            UriMatch = _settingsProvider.Server + "/auth/authorize-error/*";
        }

        public override string UriMatch { get; set; }

        public override void HandleSourceChanged(string url)
        {
            if (Application.Current == null)
            {
                SourceChanged?.Invoke(this, new LoadingStateChangedEventArgs(url));
                return;
            }

            // BeginInvoke queues the raise and returns without waiting, so handlers run after this
            // method has returned.
            Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            SourceChanged?.Invoke(this, new LoadingStateChangedEventArgs(url));
                        }));
        }

        /// <summary>
        /// Returns null, so this interceptor adds no browser settings.
        /// </summary>
        public override Webview2Settings GetWebViewSettings()
        {
            return null;
        }
    }
}
