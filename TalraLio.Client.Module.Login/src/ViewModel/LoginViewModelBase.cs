/*
 * Base view model for a login window that hosts a WebView2 page and serves as the ILoginContext
 * for the login state objects. It holds the current ILoginState, starting with ConnectingState.
 * ChangeState exits the old state, enters the new one, raises StateChanged and then calls Logon on
 * the new state. The Url setter is the hub: assigning LoadingUrl pushes a status script through
 * JSInjected and, on the first such assignment only, starts the current state's Logon. Every
 * assignment raises UrlChanged. Credential logon runs on the injected scheduler between the
 * PreSessionLogon and PostSessionLogon hooks, which derived classes override. The constructor also
 * reads WebView2 settings from config and routes certificate errors to a notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Module.Login.Events;
using TalraLio.Client.Module.Login.Properties;
using TalraLio.Client.Module.Login.States;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Oidc;
using TalraLio.Core;
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using TalraLio.Core.IdentityProviders;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Login.ViewModel
{
    internal abstract class LoginViewModelBase : BindableBase, ILoginViewModel, ILoginContext
    {
        /// <summary>
        /// Sentinel page address. The Url setter and derived Logon overrides compare against it to
        /// tell "start logging on" apart from a real login URL.
        /// </summary>
        public static readonly string LoadingUrl = "http://talralio.client.loading/index.html";
        /// <summary>
        /// Names of JavaScript functions on the hosted page. CreateScript and ShowMessage turn them
        /// into calls that go out through JSInjected.
        /// </summary>
        public static readonly string ShowMessageMethodName = "updateStatus";
        public static readonly string RemoveSpinnerMethodName = "removeSpinner";
        private IInteractionRequest _notificationRequest;

        /// <summary>
        /// Notification Request
        /// </summary>
        public IInteractionRequest NotificationRequest => _notificationRequest ?? (_notificationRequest = new InteractionRequest<INotification>());

        protected readonly IClientApplication _clientApplication;
        protected readonly ISession _session;
        protected ILoginView LoginView;
        protected readonly ILoginWorker _loginWorker;
        protected readonly ILoginInterceptorBase _webViewRequestInterceptor;
        protected readonly IEventAggregator _eventAggregator;
        protected readonly IDispatcher _dispatcher;
        protected readonly TaskScheduler _taskScheduler;
        protected readonly IInteractionRequestService _interactionRequestService;
        protected readonly IDateTimeWrapper _dateTimeWrapper;

        private string _url;
        /// <summary>
        /// Replaced only through ChangeState, so each switch gets its ExitState/EnterState/Logon
        /// sequence.
        /// </summary>
        protected ILoginState _currentState;

        /// <summary>
        /// Set only by OidcLogonComplete. OnClosing consults CanCloseBrowser only once this is
        /// true.
        /// </summary>
        protected bool _isLoggedIn;

        private ICommand _closingCommand;
        private ICommand _closedCommand;

        private readonly ILoggerService _logger;
        private readonly ILoginCertificateInterceptorBase _webViewCertificateErrorInterceptor;

        /// <summary>
        /// Makes only the first LoadingUrl assignment start the state's Logon. Later ones just
        /// refresh the status message.
        /// </summary>
        private bool _initialPageLoad = true;

        /// <summary>
        /// Starts as an empty lambda so ChangeState can raise it without a null check.
        /// </summary>
        public event Action<StateType> StateChanged = e => {};

        // WebView2 properties constants
        private const string EnableDevToolsKey = "EnableDevTools";
        /// <summary>
        /// Relative path. The constructor appends it to the user's LocalApplicationData folder to
        /// form WebView2CachePath.
        /// </summary>
        internal const string LocalCachePath = @"TalraLio\Workflow\WebCache";

        // WebView2 properties
        public bool WebView2EnableDevTools { get; private set; }

        public List<String> WebView2ContextMenuList { get; private set; }

        public string WebView2CachePath { get; private set; }

        public int WebView2RemoteDebuggingPort { get; private set; }

        public LoginViewModelBase(ISession session,
                                  ILoginView loginView, 
                                  ILoginWorker loginWorker,
                                  ILoginManager loginManager, 
                                  ILoginInterceptorBase webViewRequestInterceptor, 
                                  IEventAggregator eventAggregator,
                                  IDispatcher dispatcher,
                                  TaskScheduler taskScheduler, 
                                  IClientApplication application, 
                                  IInteractionRequestService interactionRequestService,
                                  ILoggerService logger,
                                  ILoginCertificateInterceptorBase webViewCertificateErrorInterceptor,
                                  IEnvironmentSettings environmentSettings,
                                  IDateTimeWrapper dateTimeWrapper)
        {
            _clientApplication = application;
            _session = session;
            LoginView = loginView;
            _loginWorker = loginWorker;
            _webViewRequestInterceptor = webViewRequestInterceptor;
            _eventAggregator = eventAggregator;
            _dispatcher = dispatcher;
            _taskScheduler = taskScheduler;
            _interactionRequestService = interactionRequestService;
            _logger = logger;
            _webViewCertificateErrorInterceptor = webViewCertificateErrorInterceptor;
            _dateTimeWrapper = dateTimeWrapper;
            
            // Logger comes from the session. The injected _logger is used only by
            // CheckIfIdentityServiceIsAvailable.
            Logger = _session.GetService<ILoggerService>();
            // Every instance starts in ConnectingState, which receives the worker it will drive.
            _currentState = new ConnectingState(this, loginWorker);
            // The as-cast leaves Authority null when the authority is not an OidcIdentityProvider.
            Authority = loginManager.Authority as OidcIdentityProvider;
            
            var configEditor = _loginWorker.GetConfigEditor();
            WebView2CachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LocalCachePath);
            // Missing keys fall back to the defaults: dev tools off, and remote debugging port 0.
            WebView2EnableDevTools = configEditor.GetAppSetting<bool>(EnableDevToolsKey,false);
            WebView2ContextMenuList = new List<String>{"cut","copy","paste","spellcheck"};
            WebView2RemoteDebuggingPort = configEditor.GetAppSetting<int>("RemoteDebuggingPort", 0);

            // Only for an OIDC authority whose Url parses as an absolute URI. Only the host is
            // kept, without scheme, port or path, and it overwrites the shared IdentityServerUrl
            // setting.
            if (loginManager.Authority != null &&
                loginManager.Authority.UseOpenIdConnect &&
                Uri.TryCreate(loginManager.Authority.Url, UriKind.Absolute, out var uri))
            {
                environmentSettings.IdentityServerUrl = uri.Host;
            }

            // Must run after the host override above, so the view is initialised with the identity
            // server host just derived.
            LoginView.Initialise(this, webViewRequestInterceptor, webViewCertificateErrorInterceptor, environmentSettings.IdentityServerUrl);
            // Subscribes OnCertificateError to the interceptor; nothing in this class
            // unsubscribes.
            _webViewCertificateErrorInterceptor.CertificateErrorEventHandler += OnCertificateError;
        }

        public event EventHandler<string> UrlChanged;

        public event EventHandler<string> JSInjected;

        /// <summary>
        /// The WebBrowser interceptor
        /// </summary>
        public ILoginInterceptorBase LoginInterceptor
        {
            get { return _webViewRequestInterceptor; }
        }

        public ILoginCertificateInterceptorBase LoginCertificateInterceptorBase => _webViewCertificateErrorInterceptor;

        public ICommand ClosingCommand => _closingCommand ?? (_closingCommand = new DelegateCommand<CancelEventArgs>(OnClosing));

        public ICommand ClosedCommand => _closedCommand ?? (_closedCommand = new DelegateCommand(OnClosed));

        public string Url
        {
            get => _url;
            set
            {
                // If we attempt to log on while we are already busy doing so, then we should show the user so we continue to give a visual update that we are doing something.
                if (value == LoadingUrl)
                {
                    // Runs for every LoadingUrl assignment, so a repeated logon attempt still
                    // shows the user the current state's message.
                    ShowMessage(GetMessage(_currentState));

                    if (_initialPageLoad)
                    {
                        _initialPageLoad = false;
                        _currentState.Logon();
                    }
                }

                // The field is updated only after the LoadingUrl handling, then listeners get the
                // new value through UrlChanged and the property notification.
                _url = value;
                OnUrlChanged(Url);
                OnPropertyChanged(() => Url);
            }
        }

        /// <summary>
        /// Keeps the text before the first space. For example, "5.2.1 (build 7)" gives "5.2.1", and
        /// a version with no space is returned whole.
        /// </summary>
        public string ClientVersion => _clientApplication.Version.Split(' ')[0];

        public string FullClientVersion => _clientApplication.Version;
        
        public string CurrentYear => _dateTimeWrapper.Now.Year.ToString(); 

        public virtual void Logon()
        {
            // Logging on is triggered entirely through the Url setter's LoadingUrl handling.
            Url = LoadingUrl;
        }

        public virtual void LogonWithHint(string userName)
        {
        }

        protected virtual void OnUrlChanged(string url)
        {
            UrlChanged?.Invoke(this, url);
        }

        protected virtual void OnJSInjected(string script)
        {
            JSInjected?.Invoke(this, script);
        }

#region ILoginContext implementation
        public OidcIdentityProvider Authority { get; private set; }

        public StateType CurrentState => _currentState.GetState();

        public ILoggerService Logger { get; }

        /// <summary>
        /// Returns the default scheduler, not the injected _taskScheduler that this class uses to
        /// start its own tasks.
        /// </summary>
        public TaskScheduler TaskScheduler => TaskScheduler.Default;

        public virtual void Logon(string url)
        {
            Url = url;
        }

        public void Logon(ICredentials credentials)
        {
            // Started on the injected scheduler and not awaited, so the caller returns before the
            // session logon finishes.
            new Task(() =>
            {
                PreSessionLogon();

                // Connect to session.
                var result = _session.Logon(credentials, CultureInfo.CurrentUICulture.LCID);
                
                PostSessionLogon(result, credentials);
            }).Start(_taskScheduler);
        }

        public void OidcLogonComplete()
        {
            // Set before the event is published and session logon starts, so closing from then on
            // goes through CanCloseBrowser.
            _isLoggedIn = true;
            _eventAggregator.GetEvent<OidcLoggedInEvent>().Publish(new OidcLoggedInEventArgs());
            StartSessionLogon();
        }
#endregion

        public void ChangeState(ILoginState newState)
        {
            // The order matters: the old state exits before the new one enters, listeners see the
            // new StateType, and the new state's Logon runs immediately as part of the switch.
            _currentState.ExitState();
            _currentState = newState;
            _currentState.EnterState();
            StateChanged(_currentState.GetState());
            _currentState.Logon();
        }

        public virtual void HandleError(ErrorCode errorCode)
        {
        }

        protected DetailedNotification GetNotification(ErrorCode errorCode)
        {
            // Title and MessageType are always set. An ErrorCode not listed below, such as
            // FailedToLogon, leaves Caption and Content unset.
            DetailedNotification notification = new DetailedNotification {Title = Resources.Error_Title, MessageType = MessageType.Error};
            switch (errorCode)
            {
                case ErrorCode.UnexpectedWebException:
                // Falls through from UnexpectedWebException, so both codes get the offline
                // message.
                case ErrorCode.ConnectionLost:
                    notification.Caption = Resources.Error_Title;
                    notification.Content = Resources.Error_YouSeemToBeOffline;
                    break;
                case ErrorCode.ClientSecurity:
                    notification.Caption = Resources.Error_ClientSecurityCaption;
                    notification.Content = Resources.Error_ClientSecurityContent;
                    break;
                case ErrorCode.ClientNotLicensed:
                    notification.Caption = Resources.Error_ClientNotLicensedCaption;
                    notification.Content = string.Format(Resources.Error_ClientNotLicensedContent, _clientApplication.Application);
                    break;
                case ErrorCode.SiteIdUnavailable:
                    notification.Caption = Resources.Error_SiteIdUnavailableCaption;
                    notification.Content = Resources.Error_SiteIdUnavailableContent;
                    break;
                case ErrorCode.InternalServerError:
                    notification.Caption = Resources.Error_InternalServerErrorCaption;
                    notification.Content = Resources.Error_InternalServerErrorContent;
                    break;
                case ErrorCode.Unauthorised:
                    notification.Caption = Resources.Error_UnauthorisedCaption;
                    notification.Content = Resources.Error_UnauthorisedContent;
                    break;
                case ErrorCode.SynchronisationUnsuccessful:
                    // Reuses the internal server error caption, with its own synchronisation
                    // content.
                    notification.Caption = Resources.Error_InternalServerErrorCaption;
                    notification.Content = Resources.Error_SynchronisationFailed;
                    break;
                case ErrorCode.UnsupportedVersion:
                    notification.Caption = Resources.Error_UnsupportedVersionCaption;
                    notification.Content = Resources.Error_UnsupportedVersionContent;
                    break;
            }
            return notification;
        }

        public void StopLogon()
        {
            // An empty Url does not match LoadingUrl, so it only clears the address and raises
            // UrlChanged with "".
            Url = string.Empty;
        }

        protected void ShowMessage(string message, bool stopSpinner = false)
        {
            // The status update is injected first, then optionally a removeSpinner(); call.
            OnJSInjected(CreateScript(message));

            if (stopSpinner)
            {
                OnJSInjected(RemoveSpinnerMethodName + "();");
            }
        }

        /// <summary>
        /// Creates a message script from a message
        /// </summary>
        private string CreateScript(string message)
        {
            // Builds a call such as updateStatus('Connecting'); from the message text.
            return ShowMessageMethodName + "('" + message + "');";
        }

        protected virtual void StartSessionLogon()
        {
        }

        protected virtual void PreSessionLogon()
        {
        }

        protected virtual void PostSessionLogon(AuthenticationResult result, ICredentials credentials)
        {
        }

        protected virtual void CloseWindow()
        {
            // The view reference can be null, in which case hiding is skipped.
            if (LoginView != null)
            {
                LoginView.Hide();
            }
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            // Before an OIDC logon completes, the close always proceeds.
            if (!_isLoggedIn)
                return;

            // Don't close window if can't logout
            e.Cancel = !CanCloseBrowser();
        }

        protected virtual bool CanCloseBrowser()
        {
            return true;
        }

        private void OnClosed()
        {
            // The view is torn down before derived classes react in OnBrowserClosed.
            LoginView.Uninitialise();
            OnBrowserClosed();
        }

        protected virtual void OnBrowserClosed()
        {
        }

        public string GetScriptMessgeCurrentState()
        {
            // Same script as ShowMessage would inject for the current state.
            return CreateScript(GetMessage(_currentState));
        }

        protected string GetMessage(ILoginState state)
        {
            // Connecting, Online and Waiting share one message, and LoggedIn has its own. Any
            // other state gives an empty string, so updateStatus('') is sent.
            switch (state.GetState())
            {
                case StateType.Connecting:
                case StateType.Online:
                case StateType.Waiting:
                    return Resources.Message_ConnectingToIdentityServer;
                case StateType.LoggedIn:
                    return Resources.Message_StateInactive;
                default:
                    return string.Empty;
            }
        }

        private void OnCertificateError(object sender, CertificateErrorEventArgs e)
        {
            // The invalid certificate's subject and status are logged before the user is told.
            Logger.Error($"The certificate {e.CertificateSubject} is invalid, error: {e.ErrorStatus}");
            var notification = new DetailedNotification
            {
                Title = Resources.CertificateError_Title,
                Caption = Resources.CertificateError_Caption,
                Content = string.Format(Resources.CertificateError_Content, e.CertificateSubject, e.ErrorStatus),
                MessageType = MessageType.Error
            };
            // The notification is raised through the dispatcher. Its callback runs
            // ActionOnCertificateError, which derived classes override to react, for example by
            // closing the view.
            _dispatcher.Invoke(() =>
            {
                _interactionRequestService.RaiseNotificationInteraction(_notificationRequest, notification,
                    n => { ActionOnCertificateError(); });
            });
        }
        protected virtual void ActionOnCertificateError()
        {
            // nothing to do here, need to override
        }

        /// <summary>
        /// Override if log out is not done through webview
        /// </summary>
        public virtual Task LogoutAsync(string authorityUrl)
        {
            // The default has nothing to await. Overrides do their own logout.
            return Task.CompletedTask;
        }

        protected async Task<bool> CheckIfIdentityServiceIsAvailable(string authorityUrl)
        {
            try
            {
                // Only ServiceUnavailableException turns into false; any other exception from the
                // settings fetch propagates to the caller.
                await _loginWorker.GetOpenIdSettings(authorityUrl);
            }
            catch(ServiceUnavailableException ex)
            {
                _logger.Warn(ex);
                return false;
            }
            
            return true;
        }
    }
}
