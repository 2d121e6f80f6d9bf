/*
 * Re-login shown as a modal dialog over the running session. LogonWithHint records the user hint,
 * starts Logon on the injected scheduler and then shows the dialog. Errors raise a notification
 * whose dismissal closes the view. A credential logon closes the window before the session call
 * and maps a ClientNotLicensed result to the UnsupportedVersion message.
 */
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Core;
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Login.ViewModel
{
    internal class ReLoginViewModel : LoginViewModelBase
    {
        public ReLoginViewModel(ISession session, ILoginView loginView, ILoginWorker loginWorker, ILoginManager loginManager,
            ILoginInterceptorBase webViewRequestInterceptor, IEventAggregator eventAggregator, IDispatcher dispatcher,
            TaskScheduler taskScheduler, IClientApplication application, IInteractionRequestService interactionRequestService, ILoggerService logger, ILoginCertificateInterceptorBase certificateErrorInterceptor, IEnvironmentSettings webBrowserSettings, IDateTimeWrapper dateTimeWrapper)
            : base(session, loginView, loginWorker, loginManager, webViewRequestInterceptor, eventAggregator, dispatcher, 
                taskScheduler, application, interactionRequestService, logger, certificateErrorInterceptor, webBrowserSettings, dateTimeWrapper) { }

        public override void LogonWithHint(string userName)
        {
            _loginWorker.SetLoginHint(userName, _session.SessionInfo.UserInfo?.IdentityProvider);
            // Logon here is the parameterless override, which sets Url to LoadingUrl. It is queued
            // on the scheduler before the dialog is shown.
            new Task(Logon).Start(_taskScheduler);
            ShowWindow();
        }

        public override void HandleError(ErrorCode errorCode)
        {
            // Queued on the dispatcher; when the notification is dismissed, the callback closes
            // the login view.
            _dispatcher.InvokeAsync(() =>
            {
                _interactionRequestService.RaiseNotificationInteraction(
                    NotificationRequest, 
                    GetNotification(errorCode),
                    x => LoginView.Close());
            });
        }

        protected override void PreSessionLogon()
        {
            // The close is queued on the dispatcher, while the session logon continues on the task
            // scheduler.
            _dispatcher.InvokeAsync(CloseWindow);
        }
        
        protected override void PostSessionLogon(AuthenticationResult result, ICredentials credentials)
        {
            // Any other result is ignored here.
            if (result == AuthenticationResult.ClientNotLicensed)
            {
                //Only want to do this for Client not licensed as If the connector is not setup for the versionId, the error message should be different. 
                HandleError(ErrorCode.UnsupportedVersion);
            }
        }

        /// <summary>
        /// Virtual so that the external-browser subclass can suppress the dialog.
        /// </summary>
        protected virtual void ShowWindow()
        {
            LoginView.ShowDialog();
        }

        protected override void ActionOnCertificateError()
        {
            // After the certificate error notification is dismissed, the re-login dialog is
            // closed.
            LoginView.Close();
        }
    }
}
