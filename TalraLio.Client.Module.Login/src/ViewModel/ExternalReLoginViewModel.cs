/*
 * Re-login runs in the system browser instead of an embedded window, so ShowWindow and CloseWindow
 * do nothing here. Logon(url) builds a browser for the url and options from the login worker,
 * then, on the injected task scheduler, awaits the browser result and hands its response to the
 * worker's IResponseProcessor side. Any failure in that task is logged and moves the state machine
 * to ErrorState with FailedToLogon. With no dialog to show, errors are published as a
 * NotificationEvent instead.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Module.Login.Properties;
using TalraLio.Client.Module.Login.States;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Oidc;
using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Login.ViewModel
{
    internal class ExternalReLoginViewModel : ReLoginViewModel
    {
        private readonly ISystemBrowserFactory _browserFactory;
        private readonly IResponseProcessor _responseProcessor;
        private ISystemBrowser _browser;
        private NotificationEvent _notificationEvent;

        public ExternalReLoginViewModel(IClientApplication application, ISystemBrowserFactory browserFactory,
            ISession session, ILoginView loginView, ILoginWorker loginWorker, ILoginManager loginManager,
            ILoginInterceptorBase webViewRequestInterceptor, IEventAggregator eventAggregator,
            IDispatcher dispatcher, TaskScheduler taskScheduler, IInteractionRequestService interactionRequestService, ILoggerService logger, ILoginCertificateInterceptorBase certificateErrorInterceptor, IEnvironmentSettings webBrowserSettings, IDateTimeWrapper dateTimeWrapper)
            : base(session, loginView, loginWorker, loginManager, webViewRequestInterceptor, eventAggregator, dispatcher, taskScheduler, application,interactionRequestService, logger, certificateErrorInterceptor, webBrowserSettings, dateTimeWrapper)
        {
            _browserFactory = browserFactory;
            // The cast yields null when the worker does not implement IResponseProcessor.
            // ProcessResponse in Logon would then throw inside the try block, and the run would
            // end in ErrorState.
            _responseProcessor = _loginWorker as IResponseProcessor;
            // The event is resolved once here and reused by each HandleError call.
            _notificationEvent = _eventAggregator.GetEvent<NotificationEvent>();
        }

        public override void LogonWithHint(string userName)
        {
            // The identity provider comes from the current session's user and is null when there
            // is no UserInfo. Unlike the base re-login, this drives the current state directly,
            // with no task and no window.
            _loginWorker.SetLoginHint(userName, _session.SessionInfo.UserInfo?.IdentityProvider);
            _currentState.Logon();
        }

        public override void HandleError(ErrorCode errorCode)
        {
            // Nothing is shown in-process; whoever subscribes to NotificationEvent decides how to
            // display the error built by GetNotification.
            _notificationEvent.Publish(GetNotification(errorCode));
        }

        public override void Logon(string url)
        {
            // Only want to do logon if it is actually an Url
            if (url == LoadingUrl)
                return;

            // The browser is kept in a field so the task below can close it. Each call replaces
            // it.
            _browser = _browserFactory.Create(url);
            var options = new BrowserOptions
            {
                RedirectUri = _loginWorker.GetLoginRedirectUri(url),
                SuccessfulLoginUri = _loginWorker.GetSuccessfulLoginUri(),
                DisplayText = string.Format(Resources.ExternalLogin_Message, _clientApplication.Application)
            };

            // The async lambda makes this an async void delegate, so a failure after the first
            // await is caught here and ends the re-login in error instead of escaping unhandled.
            new Task(async () =>
            {
                try
                {
                    // The result's Response is passed to the worker, which completes the OIDC
                    // exchange.
                    var result = await _browser.InvokeAsync(options);
                    _responseProcessor.ProcessResponse(result.Response);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "OpenId re-logon failed in the system browser");
                    ChangeState(new ErrorState(this, ErrorCode.FailedToLogon));
                }

                // This runs after both success and a caught failure, so the browser is always
                // closed and the field cleared.
                _browser.Close();
                _browser = null;
            }).Start(_taskScheduler);
        }

        protected override void ShowWindow()
        {
            // We never want to see the window
        }

        protected override void CloseWindow()
        {
            // No window to close since it doesn't show up
        }
    }
}
