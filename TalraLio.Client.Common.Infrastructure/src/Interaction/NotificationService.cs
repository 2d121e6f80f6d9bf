/*
 * Keeps three Prism interaction requests that a window's triggers bind to through the read-only
 * properties; each Raise method passes its message to the matching request along with a callback
 * that runs once the window reports the user's answer.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Holds one interaction request per kind of message. A DetailedNotification's or
    /// DetailedConfirmation's Callback, and a yes/no/cancel notification's Callback, run when the
    /// user has answered.
    /// </summary>
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Created once and never replaced, so a trigger bound to a property keeps getting every
        /// later Raise.
        /// </summary>
        private readonly InteractionRequest<INotification> _notificationRequest = new InteractionRequest<INotification>();
        private readonly InteractionRequest<IConfirmation> _confirmationRequest = new InteractionRequest<IConfirmation>();
        private readonly InteractionRequest<IYesNoCancelNotification> _yesNoCancelRequest = new InteractionRequest<IYesNoCancelNotification>();

        public IInteractionRequest NotificationRequest => _notificationRequest;

        public IInteractionRequest ConfirmationRequest => _confirmationRequest;

        public IInteractionRequest ConfirmationYesNoRequest => _yesNoCancelRequest;

        public void RaiseNotification(INotification notification)
        {
            // The callback is read before raising; any notification that is not a
            // DetailedNotification gives null, and the wrapper then does nothing.
            var callback = (notification as DetailedNotification)?.Callback;
            _notificationRequest.Raise(notification, n => callback?.Invoke(n));
        }

        public void RaiseConfirmation(IConfirmation confirmation)
        {
            var callback = (confirmation as DetailedConfirmation)?.Callback;
            _confirmationRequest.Raise(confirmation, c => callback?.Invoke(c));
        }

        public void RaiseYesNoCancel(IYesNoCancelNotification notification)
        {
            // Callback is read from the answered notification when the answer arrives, not when
            // raised.
            _yesNoCancelRequest.Raise(notification, n => n.Callback?.Invoke(n));
        }
    }
}
