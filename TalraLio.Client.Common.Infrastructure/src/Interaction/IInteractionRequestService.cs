/*
 * Raises a view model's interaction requests, one method per kind of notification, each given the
 * request and its notification.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Raises a view model's interaction requests (the views' triggers show the windows).
    /// </summary>
    public interface IInteractionRequestService
    {
        /// <summary>
        /// The first three methods take an optional callback typed to their own notification.
        /// </summary>
        void RaiseNotificationInteraction(IInteractionRequest request, INotification notification, Action<INotification> callback = null);

        void RaiseConfirmationInteraction(IInteractionRequest request, IConfirmation confirmation, Action<IConfirmation> callback = null);

        void RaiseDesktopNotificationInteraction(IInteractionRequest request, IDesktopNotification notification, Action<IDesktopNotification> callback = null);

        /// <summary>
        /// Takes no callback, nor does the password method.
        /// </summary>
        void RaiseUserInputInteraction(IInteractionRequest request, IUserInputNotification notification);

        void RaisePasswordInputInteratction(IInteractionRequest request, IPasswordInputNotification notification);
    }
}
