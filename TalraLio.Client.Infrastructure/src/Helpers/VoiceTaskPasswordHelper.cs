/*
 * Handles two separate password jobs. Each instance subscribes in its constructor to
 * PasswordRequiredForSplitEvent. It answers each request by publishing a PasswordInputNotification
 * on PasswordInputEvent, whose validation defers to the request's callback. Cancelling after a
 * failed validation publishes an unsuccessful SplitVoiceTaskCompletedEvent. Independently,
 * PasswordProtectFile opens a SELMERIA file through COM interop, optionally applies secure site
 * details, and sets a password on it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Interop2;
using IEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace TalraLio.Client.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class VoiceTaskPasswordHelper : IVoiceTaskPasswordHelper
    {
        private readonly IEventAggregator _eventAggregator;

        public VoiceTaskPasswordHelper(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // Prompts only work once an instance exists; each instance adds its own subscription.
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<PasswordRequiredForSplitEvent>()
                .Subscribe(OnPasswordRequiredForSplitEvent);
        }

        private void OnPasswordRequiredForSplitEvent(PasswordRequiredForSplitEventArgs args)
        {
            PromptUserForPassword(args.ValidationCallback);
        }

        public void PasswordProtectFile(string filePath, string password, byte[] siteId, int encryptionMode)
        {
            SELMERIAFile selmeriaFile = null;
            try
            {
                selmeriaFile = new SELMERIAFile();
                // Site details are applied before Open, and only when a siteId is given and the
                // object implements IBHSecurity3; otherwise this step is silently skipped.
                if (siteId != null)
                {
                    if (selmeriaFile is IBHSecurity3 IBHSecurity3)
                        IBHSecurity3.SetSecureSiteDetails(siteId, encryptionMode);
                }
                selmeriaFile.Open(filePath);
                // If the object does not implement IBHSecurity, the file is closed without any
                // password and no error is raised.
                if (selmeriaFile is IBHSecurity IBHSecurity)
                    IBHSecurity.SetPasswordProtected(1, password);
            }
            finally
            {
                // Runs even when Open or protection throws, so the file is closed before the
                // exception propagates.
                if (selmeriaFile != null)
                    selmeriaFile.Close();
                selmeriaFile = null;
            }
        }

        private void PromptUserForPassword(Func<string, bool> validationCallback)
        {
            var passwordNotification = new PasswordInputNotification
            {
                Content = Common.Infrastructure.Properties.Resources.PasswordInputContent,
                CancelLabel = Common.Infrastructure.Properties.Resources.PasswordInputCancelButtonContent,
                OkLabel = Common.Infrastructure.Properties.Resources.PasswordInputOkButtonContent,
                Caption = Common.Infrastructure.Properties.Resources.PasswordInputCaption,
                Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                InputLabel = Common.Infrastructure.Properties.Resources.PasswordInputLabel,
                ImageSource = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Locked-32x32.png",
                ValidationCallback = inputPassword => validationCallback.Invoke(inputPassword)
            };
            
            // Assigned after the initializer because the lambda reads passwordNotification itself.
            // Failure is reported only if a validation attempt failed; a plain cancel publishes
            // nothing.
            passwordNotification.CancelCallback = () =>
            {
                if (passwordNotification.ValidationError)
                {
                    _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>().Publish(new SplitVoiceTaskCompletedEventArgs
                    {
                        Success = false
                    });
                }
            };
            _eventAggregator.GetEvent<PasswordInputEvent>().Publish(passwordNotification);
        }
    }
}
