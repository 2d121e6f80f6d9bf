/*
 * Drives the login window and the session logon. StartSessionLogon listens to session state
 * changes and shows a message for each state until PostSessionLogon reports the result; success
 * saves the last user name and publishes LoggedInEvent, while failure maps the result to an
 * ErrorState whose entry raises a notification. The view model is itself the context handed to the
 * login states, and the browser may close only in Active or Errored. Closing the browser, a
 * certificate error and logout each publish ShutdownEvent under the conditions described below.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Module.Login.Properties;
using TalraLio.Client.Module.Login.States;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Core;
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Login.ViewModel
{
	internal class LoginViewModel : LoginViewModelBase
	{
		protected readonly ICredentialsProvider _credentialsProvider;
		
		public LoginViewModel(ICredentialsProvider credentialsProvider, IClientApplication application, ISession session, ILoginView loginView, ILoginWorker loginWorker, ILoginManager loginManager, ILoginInterceptorBase webViewRequestInterceptor, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider, IDispatcher dispatcher, TaskScheduler taskScheduler, IInteractionRequestService interactionRequestService, ILoggerService logger, ILoginCertificateInterceptorBase certificateErrorInterceptor, IEnvironmentSettings webBrowserSettings, IDateTimeWrapper dateTimeWrapper)
			: base(session, loginView, loginWorker, loginManager, webViewRequestInterceptor, eventAggregator, dispatcher, taskScheduler, application, interactionRequestService, logger, certificateErrorInterceptor, webBrowserSettings, dateTimeWrapper)
		{
			_credentialsProvider = credentialsProvider;
			// Subscribed with the UserInterface thread option because OnShellReady changes state
			// and closes the window.
			_eventAggregator.GetEvent<ShellReadyEvent>().Subscribe(x => { OnShellReady(); }, threadOptionProvider.UserInterface);
		}

		public override void Logon()
		{
			base.Logon();
			// Allow user interface to show once the user authentication started
			LoginView.Show();
			
		}

		protected override void StartSessionLogon()
		{
			// Subscribed here and removed first thing in PostSessionLogon, so session messages are
			// shown only while a logon is in progress.
			_session.StateChanged += OnSessionStateChanged;
			Logon(LoadingUrl);
		}

		protected override void PostSessionLogon(AuthenticationResult result, ICredentials credentials)
		{
			_session.StateChanged -= OnSessionStateChanged;

				if (result == AuthenticationResult.Success)
				{
					SaveLastLoggedInUsername(credentials);

					if (_clientApplication.Application == TalraLio.Client.API.Common.Constants.TalraLioApplication.CommSc80)
					{
						// When the user authentication is successful for COMMs-SC80
						// we must switch the State so that the View will close the browser window
						ChangeState(new ActiveState(this));
						// Closing is queued on the dispatcher after the state is already Active,
						// so CanCloseBrowser allows it.
						_dispatcher.InvokeAsync(new Action(CloseWindow));
					}
					// Issue an event to say we are logged in

					_eventAggregator.GetEvent<LoggedInEvent>().Publish(new LoggedInEventArgs());
				}
				else
				{
					// A failed result becomes an ErrorState; for example PasswordExpired maps to
					// ErrorCode.PasswordExpired, and any result that GetError does not list maps
					// to FailedToLogon.
					ChangeState(new ErrorState(this, GetError(result)));
				}
		}

		public override void HandleError(ErrorCode errorCode)
		{
			// The notification is raised through the dispatcher, and its callback closes the login
			// view.
			_dispatcher.InvokeAsync(() =>
			{
				_interactionRequestService.RaiseNotificationInteraction(NotificationRequest, 
					GetNotification(errorCode), 
					x => LoginView.Close());
			});
		}

		
		private void SaveLastLoggedInUsername(ICredentials credentials)
		{
			// Fetches the current settings, changes only LastLoggedInUsername, and writes the
			// whole settings object back.
			var userService = _session.GetService<IUserService>();
			var userConfigSettings = userService.GetUserConfigSettings();
			userConfigSettings.LastLoggedInUsername = credentials.UserName;
			userService.SetUserConfigSettings(userConfigSettings);
		}
		

		protected void OnSessionStateChanged(State sessionState)
		{
			ShowMessage(GetMessage(sessionState), false);
		}

		private void OnShellReady()
		{
			// Now that the shell is ready, we must close off the browser
			ChangeState(new ActiveState(this));
			CloseWindow();
		}

		protected override bool CanCloseBrowser()
		{
			// Only Active or Errored allow closing, so during Connecting, Online, Offline, Waiting
			// or LoggedIn the browser stays open.
			StateType stateType = _currentState.GetState();
			if (stateType == StateType.Active || stateType == StateType.Errored)
			{
				return true;
			}
			return false;
		}

		protected static string GetMessage(State state)
		{
			// Authenticated and Resynchronised share one message, Offline and Offlining share
			// another, and Connecting, Authenticating and any unlisted state give an empty string.
			switch (state)
			{
				case State.Inactive:
					return Resources.Message_StateInactive;
				case State.Connected:
					return Resources.Message_StateConnected;
				case State.Authenticated:
				case State.Resynchronised:
					return Resources.Message_StateAuthenticated;
				case State.Active:
					return Resources.Message_StateActive;
				case State.Offline:
				case State.Offlining:
					return Resources.Message_StateOffline;
				case State.Connecting:
				case State.Authenticating:
					return string.Empty;
				default:
					return string.Empty;
			}
		}

		[ExcludeFromCodeCoverage]
		private static ErrorCode GetError(AuthenticationResult result)
		{
			switch (result)
			{
				case (AuthenticationResult.InvalidLogin):
					return ErrorCode.UnknownUser;
				case (AuthenticationResult.DuplicateLogin):
					return ErrorCode.DuplicateLogin;
				case (AuthenticationResult.PasswordChangeRequired):
					return ErrorCode.PasswordChangeRequired;
				case (AuthenticationResult.PasswordExpired):
					return ErrorCode.PasswordExpired;
				case (AuthenticationResult.TooManyUsers):
					return ErrorCode.TooManyUsers;
				case (AuthenticationResult.UserBlocked):
					return ErrorCode.UserBlocked;
				default:
					return ErrorCode.FailedToLogon;
			}
		}

		protected override void OnBrowserClosed()
		{
			// Shutdown is published when the browser closes before login succeeded or after an
			// error, so closing the window without a completed login leads to shutdown.
			if (!_isLoggedIn || _currentState is ErrorState)
			{
				_eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));
			}
		}

		protected override void ActionOnCertificateError()
		{
			// A certificate error publishes ShutdownEvent with false, whereas LogoutAsync passes
			// true.
			_eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this, false));
		}

		public override async Task LogoutAsync(string authorityUrl)
		{
			//Check if Identity Provider is still running.
			if (await CheckIfIdentityServiceIsAvailable(authorityUrl))
			{
				string idToken = null;
				// The ID token is used only when the saved credentials are token credentials;
				// otherwise idToken stays null and the logout URL is prepared without it.
				var    credentials = _credentialsProvider.GetCredentials() as ITokenCredentials;
				if (credentials != null)
				{
					idToken = credentials.IdentityToken;
				}

				// The logout URL becomes the browser's Url before the view is shown as a dialog.
				Url = await _loginWorker.PrepareLogoutAsync(idToken);
				LoginView.ShowDialog();
			}

			// Shutdown is published whether or not the identity service was reachable.
			_eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this, true));
		}
	}
}
