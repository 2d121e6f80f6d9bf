/*
 * Login view model that performs OIDC sign-in in the system browser instead of the embedded view.
 * Logon leaves the loading URL to the base class; any other URL opens an external browser with the
 * worker's redirect and success URIs, and the browser's response goes to the login worker.
 * LogoutAsync sends the user through the identity server's logout page when the server is
 * reachable, then always publishes shutdown. When the state becomes LoggedIn, the login window is
 * brought forward again and shows the message for that state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Practices.Prism.PubSubEvents;

using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.Oidc;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Module.Login.States;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Module.Login.Properties;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Wrappers;

namespace TalraLio.Client.Module.Login.ViewModel
{
    internal class ExternalLoginViewModel : LoginViewModel
    {
        /// <summary>
        /// Upper limit given to the system browser for each login attempt; when it is reached, a
        /// timeout message is shown and no response is processed.
        /// </summary>
        public static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

        private readonly ISystemBrowserFactory _browserFactory;
        private readonly IResponseProcessor _responseProcessor;
        /// <summary>
        /// Set on each external Logon and cleared when that attempt finishes, so it refers to a
        /// browser only while a login is running.
        /// </summary>
        private ISystemBrowser _browser;

        public ExternalLoginViewModel(ISystemBrowserFactory browserFactory,
                                      IClientApplication application,
                                      ISession session,
                                      ILoginView loginView,
                                      ILoginWorker loginWorker,
                                      ILoginManager loginManager,
                                      ILoginInterceptorBase webViewRequestInterceptor, 
                                      IEventAggregator eventAggregator,                                      
                                      IThreadOptionProvider threadOptionProvider,
                                      IDispatcher dispatcher,
                                      TaskScheduler taskScheduler,
                                      IInteractionRequestService interactionRequestService,
                                      ICredentialsProvider credentialsProvider,
                                      ILoggerService logger,
                                      ILoginCertificateInterceptorBase certificateErrorInterceptor,
                                      IEnvironmentSettings webBrowserSettings,
                                      IDateTimeWrapper dateTimeWrapper)
                                      : base(credentialsProvider, application, session, loginView, loginWorker, loginManager, webViewRequestInterceptor, eventAggregator, 
                                              threadOptionProvider, dispatcher, taskScheduler, interactionRequestService, logger, certificateErrorInterceptor, webBrowserSettings, dateTimeWrapper)
        {
            _browserFactory = browserFactory;
            // The login worker is expected to also implement IResponseProcessor; otherwise the as
            // cast leaves this field null.
            _responseProcessor = _loginWorker as IResponseProcessor;
            StateChanged += OnStateChanged;
        }

        public override void Logon(string url)
        {
            // The loading page stays with the base class in the embedded view; only a real login
            // URL is sent to the system browser.
            if (url == LoadingUrl)
            {
                base.Logon(url);
            }
            else
            {
                // This message stays in the window while the user works in the external browser.
                ShowMessage(Resources.Message_WaitingForLogon, false);

                _browser = _browserFactory.Create(url);

                var options = new BrowserOptions
                {
                    RedirectUri = _loginWorker.GetLoginRedirectUri(url),
                    DisplayText = String.Format(Resources.ExternalLogin_Message, _clientApplication.Application),
                    Timeout = Timeout,
                    SuccessfulLoginUri = _loginWorker.GetSuccessfulLoginUri()
                };

                // Runs on the injected scheduler so the response is processed where the view model
                // expects it. The browser is closed and cleared whether login succeeded, timed
                // out or failed; a failure ends the login in error instead of escaping unhandled.
                new Task(async () =>
                {
                    try
                    {
                        var result = await _browser.InvokeAsync(options);
                        // A timeout shows the timeout message with the flag set to true; any other
                        // result type is passed to the response processor.
                        if (result.ResultType == BrowserResultType.Timeout)
                        {
                            ShowMessage(Resources.Message_LoginTimeout, true);
                        }
                        else
                        {
                            _responseProcessor.ProcessResponse(result.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "OpenId logon failed in the system browser");
                        // A failure during the browser step moves the view model to an error state
                        // with FailedToLogon.
                        ChangeState(new ErrorState(this, ErrorCode.FailedToLogon));
                    }
                    _browser.Close();
                    _browser = null;
                }).Start(_taskScheduler);
            }
        }       

        public override async Task LogoutAsync(string authorityUrl)
        {
            // Logout through the identity server is tried only when the server responds; either
            // way, shutdown follows.
            if (await CheckIfIdentityServiceIsAvailable(authorityUrl))
            {
                string token = null;
                // Only token credentials carry an identity token; for any other credentials the
                // worker receives null.
                if (_credentialsProvider.GetCredentials() is ITokenCredentials tokenCredentials)
                {
                    token = tokenCredentials.IdentityToken;
                }

                var redirectUrl = await _loginWorker.PrepareLogoutAsync(token);

                // The browser is opened on the logout URL with null options, and its result is
                // ignored.
                await _browserFactory.Create(redirectUrl).InvokeAsync(null);
            }

            // Shutdown is published whether or not the identity server was reached.
            _eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this, true));
        }

        /// <summary>
        /// Replaces the base start-up: logon here only subscribes to session state changes, so any
        /// further progress depends on the session raising StateChanged.
        /// </summary>
        protected override void StartSessionLogon()
        {
            _session.StateChanged += OnSessionStateChanged;
        }

        private void OnStateChanged(StateType state)
        {
            if (state == StateType.LoggedIn)
            {
                
                // Activation is queued on the dispatcher without waiting, and the message for the
                // current state is shown right after.
                _dispatcher.InvokeAsync(() => { LoginView.Activate(); });
                ShowMessage(GetMessage(_currentState), false);
            }
        }
    }
}
