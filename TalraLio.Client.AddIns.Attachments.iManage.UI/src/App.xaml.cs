/*
 * Runs the add-in's iManage browser dialog as a separate process. Main builds settings from the
 * command-line arguments, sets the shared ConfigEditor, then creates and runs the App. OnStartup
 * builds the host window from a graph of services and factories, shows it modally, and writes its
 * dialog result to the path the settings name. The static BrowserResult carries the outcome from
 * OnStartup back to Main, which returns it as the exit code once Run ends. Errors are logged,
 * shown in a message box and end the process through HandleException, so ConfigEditor must be set
 * before Run.
 */
using System;
using System.Web.Util;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using TalraLio.Client.AddIns.Attachments.iManage.Api;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces;
using TalraLio.Client.AddIns.Attachments.iManage.Api.REST;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Utility;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Properties;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Client.Common.Configuration;
using TalraLio.Diagnostics;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using Serializer = TalraLio.Client.AddIns.Attachments.iManage.Common.Utility.Serializer;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    // ReSharper disable once UnusedMember.Global
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Built from the command-line arguments in Main; every service made in CreateIManageHost
        /// reads from this one instance.
        /// </summary>
        private readonly ISettingsProvider _settingsProvider;

        private const string ForceSoftwareRenderingAppSetting = "ForceSoftwareRendering";

        /// <summary>
        /// Static because Main is static and reads it only after app.Run returns.
        /// </summary>
        private static BrowserProcessResult BrowserResult;
        /// <summary>
        /// Static because Main assigns it before the App exists; the view-model factory reads it
        /// only when invoked, so it must be set before Run.
        /// </summary>
        private static ConfigEditor ConfigEditor;

        internal App(ISettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The handler is attached before the window is built, so exceptions raised on the UI
            // thread while the dialog is open reach Dispatcher_UnhandledException.
            if (Current.Dispatcher != null)
            {
                Current.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            }

            // Starts pessimistic, so any path that never reaches the success line reports an
            // unknown error.
            BrowserResult = BrowserProcessResult.UnknownErrorOccurred;

            base.OnStartup(e);

            var serializer = new Serializer();
            try
            {
                var iManageHost = CreateIManageHost();
                MainWindow = iManageHost;

                SetProcessRenderMode();

                // ShowDialog blocks until the host closes; only then is IManageDialogResult final.
                iManageHost.ShowDialog();

                // Success is recorded only after the result file is written, so a failure while
                // serializing goes to the catch block instead.
                serializer.Serialize(iManageHost.IManageDialogResult, _settingsProvider.DialogResultPath);
                BrowserResult = BrowserProcessResult.Success;
            }
            catch (Exception ex)
            {
                // The caller still gets a result file at the same path, holding only the exception
                // message.
                ImanageDialogResultInfo imanageDialogResultInfo = new ImanageDialogResultInfo
                {
                    ErrorMessage = ex.Message
                };
                serializer.Serialize(imanageDialogResultInfo, _settingsProvider.DialogResultPath);
                // The code depends on the exception type: ImanageConnectionException maps to
                // ErrorConnectingToServer, and anything else maps to UnknownErrorOccurred.
                BrowserResult = ex is ImanageConnectionException ? BrowserProcessResult.ErrorConnectingToServer : BrowserProcessResult.UnknownErrorOccurred;

                HandleException(ex);
            }
        }

        /// <summary>
        /// The token handler, URL provider, HTTP wrapper and JSON serializer are each created once
        /// and shared by everything built here. Parts that need a login strategy are passed to the
        /// host as Func&lt;ILoginStrategy, T&gt; factories, because the strategy is only known once
        /// the host has picked it.
        /// </summary>
        internal ImanageHost CreateIManageHost()
        {
            var authTokenHandler = new AuthTokenHandler();
            var urlProvider = new UrlProvider(_settingsProvider);
            var httpClientWrapper = new HttpClientWrapper();
            var jsonSerializer = new JsonSerializer();

            // Lazy, so the token is read from authTokenHandler at first use rather than while the
            // window is built. The downloader gets its own ApiCommunicator and does not share the
            // one below.
            var downloader = new Lazy<IDownloader>(() => new Downloader(
                new ApiCommunicator(
                    _settingsProvider.Server,
                    authTokenHandler.AuthToken.Token,
                    _settingsProvider.Timeout),
                new FileAccessor())); 

            // The view model and the link service share this one lazy communicator, with the same
            // deferred read of the token.
            var apiCommunicator = new Lazy<IApiCommunicator>(
                () => new ApiCommunicator(_settingsProvider.Server, authTokenHandler.AuthToken.Token,
                    _settingsProvider.Timeout));

            var linkService = new ImanageLinkService(_settingsProvider, urlProvider, apiCommunicator);

            // Both strategy constructors are handed over as delegates, so neither strategy is
            // constructed here.
            var loginStrategyFactory = new LoginStrategyFactory(httpClientWrapper, urlProvider,
                () => new LoginStrategy(_settingsProvider, urlProvider, httpClientWrapper, jsonSerializer),
                () => new LegacyLoginStrategy(urlProvider));

            Func<ILoginStrategy, ImanageInterceptor> imanageInterceptorFactory =
                (ILoginStrategy loginStrategy) => new ImanageInterceptor(_settingsProvider, urlProvider, loginStrategy);

            // The static ConfigEditor is read when the host invokes this factory, and
            // FileValidatorSettings wraps that same instance.
            Func<ILoginStrategy, ImanageHostViewModel> viewModelFactory = (ILoginStrategy loginStrategy) =>
                new ImanageHostViewModel(
                    _settingsProvider,
                    urlProvider,
                    loginStrategy,
                    apiCommunicator,
                    downloader,
                    ConfigEditor,
                    new FileValidatorSettings(ConfigEditor),
                    linkService);

            // This factory and the next two ignore their strategy argument; they take it only to
            // fit the delegate shape the host expects.
            Func<ILoginStrategy, ImanageSourceChangedInterceptor> imanageSourceChangedInterceptorFactory =
                (ILoginStrategy loginStrategy) => new ImanageSourceChangedInterceptor(_settingsProvider);

            Func<ILoginStrategy, ImanageAuthorizationErrorInterceptor> imanageAuthorizationErrorFactory =
                (ILoginStrategy loginStrategy) => new ImanageAuthorizationErrorInterceptor(_settingsProvider);

            Func<ILoginStrategy, ImanageLoginInterceptor> loginResponseInterceptorFactory =
                (ILoginStrategy loginStrategy) => new ImanageLoginInterceptor(_settingsProvider);

            Func<ILoginStrategy, ImanageLegacySourceChangedInterceptor>
                imanageLegacySourceChangedInterceptorFactory =
                    (ILoginStrategy loginStrategy) => new ImanageLegacySourceChangedInterceptor(_settingsProvider,
                        urlProvider, loginStrategy);             

            Func<ILoginStrategy, ImanageResourceResponseInterceptor>
                imanageResourceResponseInterceptorFactory =
                    (ILoginStrategy loginStrategy) => new ImanageResourceResponseInterceptor(_settingsProvider,
                        authTokenHandler, loginStrategy);

            Func<ILoginStrategy, Imanage500ResourceResponseInterceptor>
                imanage500ResourceResponseInterceptorFactory =
                    (ILoginStrategy loginStrategy) => new Imanage500ResourceResponseInterceptor(_settingsProvider, loginStrategy, authTokenHandler);

            return new ImanageHost(
                new MessageBoxService(),
                loginStrategyFactory,
                imanageInterceptorFactory,
                viewModelFactory,
                imanageSourceChangedInterceptorFactory,
                imanageAuthorizationErrorFactory,
                loginResponseInterceptorFactory,
                imanageResourceResponseInterceptorFactory,
                imanageLegacySourceChangedInterceptorFactory,
                imanage500ResourceResponseInterceptorFactory
                );
        }


        /// <summary>
        /// WPF requires the main thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Tracing starts before the settings are parsed, so argument errors can be logged. It
            // is closed in finally.
            DiagnosticsTrace.Initialise(AppName.TalraLio);

            try
            {
                var settingsProvider = new SettingsProvider(args);

                ConfigEditor = new ConfigEditor();

                DiagnosticsTrace.Debug($"iManage UI launched with action: {settingsProvider.SelectAction}.");

                var app = new App(settingsProvider);
                app.Run();

                return (int)BrowserResult;
            }
            catch (SettingsArgumentException settingsArgumentException)
            {
                // Settings errors get their own catch, but HandleException ends the process with
                // Fail in every case.
                HandleException(settingsArgumentException);
                return (int)UiReturnValue.Fail;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return (int)UiReturnValue.RenderProcessStillRunning;
            }
            finally
            {
                // Environment.Exit skips this finally block, which is why HandleException closes
                // the trace source itself.
                DiagnosticsTrace.TraceSource.Close();
            }
        }

        /// <summary>
        /// Logs the type, message and stack of the exception and of its inner exception. The
        /// message box prefers the inner message, then the outer one, then the generic resource
        /// text. The process then exits with Fail, so this method never returns to its caller.
        /// </summary>
        private static void HandleException(Exception ex)
        {
            DiagnosticsTrace.Error($"HandleException: {ex.GetType()} {ex.Message} {ex.StackTrace} \n InnerException if any: {ex.InnerException?.GetType()} {ex.InnerException?.Message} {ex.InnerException?.StackTrace}");

            MessageBox.Show(string.Format(UI.Properties.Resources.UnhandledException, ex?.InnerException?.Message ?? ex?.Message ?? UI.Properties.Resources.UnspecifiedError), UI.Properties.Resources.AddInTitle);

            DiagnosticsTrace.TraceSource.Close();
            Environment.Exit((int)UiReturnValue.Fail);
        }

        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The main window is closed before the message box is shown.
            MainWindow.Close();
            HandleException(e.Exception);
            e.Handled = true;
        }

        private void SetProcessRenderMode()
        {
            // Software rendering is used only when the app setting equals "True" in any letter
            // case. A missing value or any other value keeps the default render mode. This runs
            // after MainWindow is assigned and before ShowDialog.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[ForceSoftwareRenderingAppSetting]) && bool.TrueString.Equals(ConfigurationManager.AppSettings[ForceSoftwareRenderingAppSetting], StringComparison.InvariantCultureIgnoreCase))
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
