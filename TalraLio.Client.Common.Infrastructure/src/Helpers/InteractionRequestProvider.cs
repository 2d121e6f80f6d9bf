/*
 * Hands out Prism interaction requests for plain notifications, confirmations or always-on-top
 * confirmations. Each call returns a new instance, so a caller that raises through one must keep
 * and bind that same object.
 */
using TalraLio.Client.Common.Infrastructure.NotificationTypes;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class InteractionRequestProvider : IInteractionRequestProvider
    {
        public InteractionRequest<Notification> GetNotificationRequest()
        {
            return new InteractionRequest<Notification>();
        }

        public InteractionRequest<Confirmation> GetConfirmationRequest()
        {
            return new InteractionRequest<Confirmation>();
        }

        public InteractionRequest<AlwaysOnTopConfirmation> GetAlwaysOnTopConfirmationRequest()
        {
            return new InteractionRequest<AlwaysOnTopConfirmation>();
        }
    }
}
