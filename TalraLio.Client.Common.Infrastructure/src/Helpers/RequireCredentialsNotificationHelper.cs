/*
 * Builds a top-right alert toast telling the user either that their password has expired or that
 * token retrieval failed. When the toast's callback runs, it publishes EnterCredentialsEvent with
 * the user name and the expired flag, so a subscriber can ask for credentials. The command is
 * built afresh each time the callback runs, and it captures the event aggregator and arguments
 * passed in here.
 */
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Properties;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class RequireCredentialsNotificationHelper
    {
        #region Constants  

        /// <summary>
        /// Pack URI into this assembly's resources; it resolves only if the icon is compiled into
        /// the assembly as a resource.
        /// </summary>
        private const string AlertImageSource = @"pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Warning Icon_64.png";

        #endregion

        #region Methods

        public static ToastNotificationRequestEventArgs GetRequireCredentialsNotificationEventArgs(
            IEventAggregator eventAggregator, string userName, bool passwordExpired)
        {
            // These empty starting values are always replaced by one of the two branches below.
            string titleText = string.Empty;
            string messageText = string.Empty;

            if (passwordExpired)
            {
                titleText = Resources.PasswordExpiredErrorTitle;
                messageText = Resources.PasswordExpiredErrorMessage;
            }
            else
            {
                titleText = Resources.TokenRetrievalErrorTitle;
                messageText = Resources.TokenRetrievalErrorMessage;
            }

            return new ToastNotificationRequestEventArgs(NotificationType.Offline, titleText, messageText, AlertImageSource)
            {
                IsAlert = true,
                NotificationPosition = NotificationPosition.TopRight,
                Callback = () => GetRequireCredentialsCommand(eventAggregator, userName, passwordExpired).Execute(null)
            };
        }

        private static ICommand GetRequireCredentialsCommand(IEventAggregator eventAggregator, string userName, bool passwordExpired)
        {
            return new DelegateCommand(() => eventAggregator.GetEvent<EnterCredentialsEvent>().Publish(new EnterCredentialsEventArgs
                   {
                       UserName = userName,
                       PasswordExpired = passwordExpired
                   }));
        }

        #endregion
    }
}
