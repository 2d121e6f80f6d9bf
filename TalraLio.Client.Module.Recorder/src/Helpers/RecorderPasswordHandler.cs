/*
 * Acts as a password manager for an interop security layer, answering requests for a new password
 * and for unlocking protected audio with a modal password dialog centred on the active window.
 * Each request builds a PasswordInputNotification, passed as the DataContext of InnerPasswordView,
 * whose callbacks write into locals captured by lambdas. A declined or cancelled dialog becomes an
 * E_ABORT COM error, so the caller gets a failure and not an empty result. Register hands this
 * instance to the registration obtained from the provider.
 */
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interaction.Views;
using TalraLio.Interop2;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Client.Module.Recorder.Helpers
{
	public class RecorderPasswordHandler : IRecorderPasswordHandler, IBHPasswordManager
	{
		/// <summary>
		/// Navigation target is the view's full type name as a relative URI, resolved by the dialog
		/// service.
		/// </summary>
		private static readonly Uri InnerPasswordViewUri = new Uri(typeof(InnerPasswordView).FullName, UriKind.Relative);
		private readonly IBHPasswordRegistrationProvider _passwordRegistrationProvider;
		private readonly IApplicationWrapper _applicationWrapper;
		private readonly IDialogService _dialogService;
		private readonly IEventAggregator _eventAggregator;

		public RecorderPasswordHandler(IBHPasswordRegistrationProvider passwordRegistrationProvider, IDialogService dialogService, IApplicationWrapper applicationWrapper, IEventAggregator eventAggregator)
		{
			_passwordRegistrationProvider = passwordRegistrationProvider ?? throw new ArgumentNullException(nameof(passwordRegistrationProvider));
			_dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
			_applicationWrapper = applicationWrapper ?? throw new ArgumentNullException(nameof(applicationWrapper));
			_eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
		}

		public void Register()
		{
			_passwordRegistrationProvider.GetRegistration().Register(this);
		}

		public void RetrievePassword(out string password)
		{
			var cancelled = false;
			var tempPassword = string.Empty;

			// The dialog is in new-password mode with a confirm field, so the callback just
			// captures the entry and accepts it.
			Func<string, bool> validationCallback = newPassword => { tempPassword = newPassword; return true; };
			// Cancel only sets a captured flag, which is checked together with the dialog result
			// after it closes.
			Action cancelCallback = () => cancelled = true;

			var notification = new PasswordInputNotification
			{
				Title = Common.Infrastructure.Properties.Resources.ClientTitle,
				CancelLabel = Properties.Resources.PasswordInputCancelButtonContent,
				OkLabel = Properties.Resources.PasswordInputOkButtonContent,
				ValidationCallback = validationCallback,
				CancelCallback = cancelCallback,
				NewPassword = true,
				ConfirmLabel = Properties.Resources.PasswordConfirmLabel,
				Content = Properties.Resources.PasswordInputContent,
				Caption = Properties.Resources.PasswordInputCaption,
				InputLabel = Properties.Resources.PasswordInputLabel,
				ImageSource = "pack://application:,,,/TalraLio.Client.Module.Recorder;component/Resources/Padlock-Locked-42x42.png"
			};

			var dialogProperties = new DialogServiceProperties
			{
				Title = Common.Infrastructure.Properties.Resources.ClientTitle,
				AllowResize = false,
				ShowInTaskbar = false,
				Style = System.Windows.WindowStyle.SingleBorderWindow,
				IsModal = true,
				Owner = _applicationWrapper.ActiveWindow,
				ActivateOwner = true,
				Position = DialogServicePositioning.OwnerCenter
			};

			var parameters = new NavigationParameters { { "DataContext", notification } };

			// Either a false dialog response or the cancel flag aborts; the thrown exception
			// leaves the method before the out parameter is set.
			if (!_dialogService.ShowResponseDialog(InnerPasswordViewUri, dialogProperties, parameters) || cancelled)
			{
				// ThrowExceptionForHR throws the exception the runtime maps to this failure
				// HRESULT, reporting the request to the interop caller as aborted.
				Marshal.ThrowExceptionForHR(COMExceptionHelper.E_ABORT);
			}

			password = tempPassword;
		}

		public void ValidatePassword(IBHSecurity pSecurity)
		{
			var cancelled = false;
			// Each OK attempt is checked against the security object; a COMException from
			// CheckPassword is reported to the dialog as an invalid entry and does not escape.
			Func<string, bool> validationCallback = password =>
			{
				try
				{
					pSecurity.CheckPassword(password);
					return true;
				}
				catch (COMException)
				{
					return false;
				}
			};

			Action cancelCallback = () => cancelled = true;

			var notification = new PasswordInputNotification
			{
				Title = Common.Infrastructure.Properties.Resources.ClientTitle,
				CancelLabel = Properties.Resources.PasswordInputCancelButtonContent,
				OkLabel = Properties.Resources.PasswordInputOkButtonContent,
				ValidationCallback = validationCallback,
				CancelCallback = cancelCallback,
				NewPassword = false,
				ConfirmLabel = Properties.Resources.PasswordConfirmLabel,
				Content = Common.Infrastructure.Properties.Resources.PasswordInputContent,
				Caption = Common.Infrastructure.Properties.Resources.PasswordInputCaption,
				InputLabel = Common.Infrastructure.Properties.Resources.PasswordInputLabel,
				ImageSource = "pack://application:,,,/TalraLio.Client.Module.Recorder;component/Resources/Padlock-Unlocked-42x42.png"
			};

			var dialogProperties = new DialogServiceProperties
			{
				Title = Common.Infrastructure.Properties.Resources.ClientTitle,
				AllowResize = false,
				ShowInTaskbar = false,
				Style = System.Windows.WindowStyle.SingleBorderWindow,
				IsModal = true,
				Owner = _applicationWrapper.ActiveWindow,
				ActivateOwner = true,
				Position = DialogServicePositioning.OwnerCenter
			};

			var parameters = new NavigationParameters { { "DataContext", notification } };

			// Same abort rule as RetrievePassword: a false response or a cancel throws E_ABORT.
			if (!_dialogService.ShowResponseDialog(InnerPasswordViewUri, dialogProperties, parameters) || cancelled)
			{
				Marshal.ThrowExceptionForHR(COMExceptionHelper.E_ABORT);
			}
			// Telemetry is published only after a successful unlock, because every abort path
			// throws first.
			_eventAggregator.GetEvent<TelemetryPasswordProtectEvent>().Publish(new TelemetryPasswordProtectEventArgs("Unlock protected audio"));
		}
	}
}
