/*
 * Forwards each navigation under the server's file-picker path to SourceChanged subscribers,
 * queued on the WPF application's dispatcher.
 */
using System;
using System.Windows;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Client.AddIns.Attachments.iManage.UI.WebBrowsing;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ImanageSourceChangedInterceptor : SourceChangedInterceptorBase
    {
        private readonly ISettingsProvider _settingsProvider;

        public event EventHandler<LoadingStateChangedEventArgs> SourceChanged;

        public ImanageSourceChangedInterceptor(
            ISettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            UriMatch = _settingsProvider.Server + "/dialogs/file-picker/imanage/*";
        }

        public override string UriMatch { get; set; }

        public override void HandleSourceChanged(string url)
        {
            // Needs a running WPF Application and at least one SourceChanged subscriber when the
            // queued action runs. The host attaches its handler before adding this interceptor.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        SourceChanged.Invoke(this, new LoadingStateChangedEventArgs(url));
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
