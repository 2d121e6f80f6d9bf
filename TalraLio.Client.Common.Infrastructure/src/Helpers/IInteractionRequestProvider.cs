/*
 * Hands out the Prism interaction requests that view models raise, one method per notification
 * kind.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.NotificationTypes;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Makes the interaction requests view models raise.
    /// </summary>
    public interface IInteractionRequestProvider
    {
        InteractionRequest<Notification> GetNotificationRequest();

        InteractionRequest<Confirmation> GetConfirmationRequest();

        /// <summary>
        /// AlwaysOnTopConfirmation is the application's own notification type.
        /// </summary>
        InteractionRequest<AlwaysOnTopConfirmation> GetAlwaysOnTopConfirmationRequest();
    }
}
