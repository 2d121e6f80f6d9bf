/*
 * Hosts the iManage web page in a dialog window and wires it to the login flow. Initialization
 * obtains one login strategy and hands it to each injected factory to build the view model and the
 * browser interceptors. These are registered with the embedded browser and their events are
 * subscribed. Source-changed events from the file-picker and authorize-error interceptors go to
 * one handler that shows or hides the browser from URL query values and passes the URL to the view
 * model. The view model's CloseRequest ends the dialog with a true result, and closing the window
 * shuts the browser down.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Properties;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Client.AddIns.Attachments.iManage.UI.WebBrowsing;
using System.Configuration;
using System.Windows.Interop;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    /// <summary>
    /// Interaction logic for ImanageHost.xaml
    /// </summary>
    public partial class ImanageHost : Window
    {
        /// <summary>
        /// App setting key. The scripting object is added only when its value equals
        /// bool.TrueString exactly, so "True" enables it and "true" does not.
        /// </summary>
        private const string AddImExternalScriptingObjectAppSetting = "AddImExternalScriptingObject";

        private readonly IMessageBoxService _messageBoxService;
        private readonly ILoginStrategyFactory _loginStrategyFactory;
        /// <summary>
        /// Every factory below is called with the same login strategy instance created during
        /// initialization.
        /// </summary>
        private readonly Func<ILoginStrategy, ImanageInterceptor> _iManageInterceptor;
        private readonly Func<ILoginStrategy, ImanageHostViewModel> _viewModelFactory;
        private readonly Func<ILoginStrategy, ImanageSourceChangedInterceptor> _iManageSourceChanged;
        private readonly Func<ILoginStrategy, ImanageAuthorizationErrorInterceptor> _iManageAuthorizationErrorInterceptor;
        private readonly Func<ILoginStrategy, ImanageLoginInterceptor> _iManageLoginInterceptor;
        private readonly Func<ILoginStrategy, ImanageResourceResponseInterceptor> _iManageResourceResponseInterceptor;
        private readonly Func<ILoginStrategy, Imanage500ResourceResponseInterceptor> _iManage500ResourceResponseInterceptor;
        private readonly Func<ILoginStrategy, ImanageLegacySourceChangedInterceptor> _iManageLegacySourceChangedInterceptor;

        public ImanageHost()
        {
            InitializeImanageHost().ConfigureAwait(false).GetAwaiter();
        }

        internal ImanageHost(
            IMessageBoxService messageBoxService,
            ILoginStrategyFactory loginStrategyFactory,
            Func<ILoginStrategy, ImanageInterceptor> iManageInterceptor,
            Func<ILoginStrategy, ImanageHostViewModel> viewModelFactory,
            Func<ILoginStrategy, ImanageSourceChangedInterceptor> iManageSourceChanged,
            Func<ILoginStrategy, ImanageAuthorizationErrorInterceptor> iManageAuthorizationErrorInterceptor,
            Func<ILoginStrategy, ImanageLoginInterceptor> iManageLoginInterceptor,
            Func<ILoginStrategy, ImanageResourceResponseInterceptor> iManageResourceResponseInterceptor,
            Func<ILoginStrategy, ImanageLegacySourceChangedInterceptor> iManageLegacySourceChangedInterceptor,
            Func<ILoginStrategy, Imanage500ResourceResponseInterceptor> iManage500ResourceResponseInterceptor)
        {
            _messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));
            _loginStrategyFactory = loginStrategyFactory ?? throw new ArgumentNullException(nameof(loginStrategyFactory));
            _iManageInterceptor = iManageInterceptor ?? throw new ArgumentNullException(nameof(iManageInterceptor));
            _viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
            _iManageSourceChanged = iManageSourceChanged ?? throw new ArgumentNullException(nameof(iManageSourceChanged));
            _iManageAuthorizationErrorInterceptor = iManageAuthorizationErrorInterceptor ?? throw new ArgumentNullException(nameof(iManageAuthorizationErrorInterceptor));
            _iManageLoginInterceptor = iManageLoginInterceptor ?? throw new ArgumentNullException(nameof(iManageLoginInterceptor));
            _iManageResourceResponseInterceptor = iManageResourceResponseInterceptor ?? throw new ArgumentNullException(nameof(iManageResourceResponseInterceptor));
            _iManageLegacySourceChangedInterceptor = iManageLegacySourceChangedInterceptor ?? throw new ArgumentNullException(nameof(iManageLegacySourceChangedInterceptor));
            _iManage500ResourceResponseInterceptor = iManage500ResourceResponseInterceptor ?? throw new ArgumentNullException(nameof(iManage500ResourceResponseInterceptor));

            // GetAwaiter does not block, so the constructor returns once initialization reaches
            // its first incomplete await. The remaining steps run when the login strategy becomes
            // available.
            InitializeImanageHost().ConfigureAwait(false).GetAwaiter();
        }

        /// <summary>
        /// Order matters here. The view model becomes the DataContext before InitializeComponent,
        /// so bindings see it. The browser element created by InitializeComponent must exist before
        /// interceptors are added to it.
        /// </summary>
        public async System.Threading.Tasks.Task InitializeImanageHost()
        {
            Closing += ImanageHost_Closing;

            ILoginStrategy loginStrategy;
            try
            {
                // A failure here is shown to the user and rethrown, so no view model or
                // interceptors are set up. The exception ends up on the returned task.
                loginStrategy = await _loginStrategyFactory.Create();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    Properties.Resources.AddInTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                throw;
            }

            var viewModel = _viewModelFactory(loginStrategy);
            viewModel.Initialize();

            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return true.
            viewModel.CloseRequest += (s, ev) => { DialogResult = true; };
            viewModel.ShowError += (s, ev) =>
            {
                MessageBox.Show(
                    ev.Message,
                    Properties.Resources.AddInTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            };

            DataContext = viewModel;

            InitializeComponent();

            // Runs once the native window handle exists, because the style bits can only be read
            // and written through that handle.
            SourceInitialized += (s, e) =>
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                var value = GetWindowLong(hwnd, GWL_STYLE);
                // WS_MINIMIZE holds the complement of 0x00020000, so the AND clears that single
                // style bit and keeps all others.
                SetWindowLong(hwnd, GWL_STYLE, value & WS_MINIMIZE);
            };

            var interceptor = _iManageInterceptor(loginStrategy);
            var sourceChanged = _iManageSourceChanged(loginStrategy);
            // The file-picker and authorize-error interceptors share one handler, so both kinds of
            // navigation update the browser and view model the same way.
            sourceChanged.SourceChanged += IManageSourceChanged_SourceChanged;
            var authorizationErrorInterceptor = _iManageAuthorizationErrorInterceptor(loginStrategy);
            authorizationErrorInterceptor.SourceChanged += IManageSourceChanged_SourceChanged;
            var resourceResponseInterceptor = _iManageResourceResponseInterceptor(loginStrategy);
            var resource500ResponseInterceptor = _iManage500ResourceResponseInterceptor(loginStrategy);
            var certificateErrorInterceptor = new ImanageCertificateErrorInterceptor();

            // This request interceptor and the legacy source-changed interceptor both match the
            // redirect URI followed by *. The first acts on code or state query redirects, the
            // second on access_token fragment redirects.
            webbrowser.RequestInterceptors.Add(interceptor);

            var legacyInterceptor = _iManageLegacySourceChangedInterceptor(loginStrategy);
            webbrowser.SourceChangedInterceptors.Add(legacyInterceptor);
            webbrowser.SourceChangedInterceptors.Add(sourceChanged);
            webbrowser.SourceChangedInterceptors.Add(authorizationErrorInterceptor);

            // The session-info and init-data response interceptors both store the auth token from
            // the response cookie.
            webbrowser.ResponseInterceptors.Add(resourceResponseInterceptor);
            webbrowser.ResponseInterceptors.Add(resource500ResponseInterceptor);

            webbrowser.ServerCertificateErrorInterceptors.Add(certificateErrorInterceptor);

            var imanageLoginInterceptor = _iManageLoginInterceptor(loginStrategy);
            // The handler is attached before registration, so the first login response can already
            // reveal the browser.
            imanageLoginInterceptor.ShowWebBrowser += Imanage_ShowWebBrowser;
            webbrowser.ResponseInterceptors.Add(imanageLoginInterceptor);

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[AddImExternalScriptingObjectAppSetting]) 
                && bool.TrueString.Equals(ConfigurationManager.AppSettings[AddImExternalScriptingObjectAppSetting]))
            {
                // Exposes the object to page script under the name imExternal.
                webbrowser.AddHostObjectToScript("imExternal", new ImExternalScriptingObject());
            }
        }

        internal void ImanageHost_Closing(object sender, CancelEventArgs e)
        {
            // Null-conditional because Closing is subscribed before the await. If strategy
            // creation fails, InitializeComponent never runs and the field may be unset.
            webbrowser?.ShutDownWebView2();
        }

        /// <summary>
        /// Null when DataContext is not the view model, which holds until initialization assigns
        /// it.
        /// </summary>
        internal ImanageDialogResultInfo IManageDialogResult => (DataContext as ImanageHostViewModel)?.DialogResult;

        internal void Imanage_ShowWebBrowser()
        {
            webbrowser.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Interceptor events may arrive off the UI thread. This re-posts itself to the window's
        /// dispatcher and returns, so the body below only runs on the UI thread.
        /// </summary>
        internal void IManageSourceChanged_SourceChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            IManageSourceChanged_SourceChanged(sender, e);
                        }));

                return;
            }

            // e.Uri must be absolute or the Uri constructor throws. Example:
            // ...?message=Unauthorized hides the browser, while ...?error=x shows it and displays
            // x. When both are present, the error branch runs second and leaves the browser
            // visible.
            var url = new Uri(e.Uri);
            var queryParams = HttpUtility.ParseQueryString(url.Query);
            if (queryParams["message"] != null && queryParams["message"].Equals("unauthorized", StringComparison.InvariantCultureIgnoreCase))
            {
                webbrowser.Visibility = Visibility.Hidden;
            }

            if (!string.IsNullOrEmpty(queryParams["error"]))
            {
                webbrowser.Visibility = Visibility.Visible;
                _messageBoxService.Show(queryParams["error"], Properties.Resources.AddInTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            ((ImanageHostViewModel)DataContext).ExecuteLoadingStateChanged(e.Uri);
        }

        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Window-style index passed to GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZE = ~0x00020000;
    }

    /// <summary>
    /// Passed to page script as imExternal when the app setting enables it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ImExternalScriptingObject
    {
        public ImExternalScriptingObject()
        { }

        public object Logger;
    }
}
