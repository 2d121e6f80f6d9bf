/*
 * Each public method forwards to one generic helper, Raise. The helper rejects a null request and
 * then accepts one of two request shapes: a request built for the exact context type, or a general
 * InteractionRequest<INotification>. With the general shape, the caller's typed callback is
 * wrapped so that it receives the finished context cast back to its own type. User input and
 * password input are raised with no completion callback.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Raises an interaction request with its context. The request must have been made for the
    /// context's type (e.g. InteractionRequest&lt;INotification&gt; for notifications); the callback, if
    /// any, runs when the interaction finishes.
    /// </summary>
    public class InteractionRequestService : IInteractionRequestService
    {
        public void RaiseNotificationInteraction(IInteractionRequest request, INotification notification, Action<INotification> callback = null)
        {
            Raise(request, notification, callback);
        }

        public void RaiseConfirmationInteraction(IInteractionRequest request, IConfirmation confirmation, Action<IConfirmation> callback = null)
        {
            Raise(request, confirmation, callback);
        }

        public void RaiseDesktopNotificationInteraction(IInteractionRequest request, IDesktopNotification notification, Action<IDesktopNotification> callback = null)
        {
            Raise(request, notification, callback);
        }

        public void RaiseUserInputInteraction(IInteractionRequest request, IUserInputNotification notification)
        {
            Raise<IUserInputNotification>(request, notification, null);
        }

        public void RaisePasswordInputInteratction(IInteractionRequest request, IPasswordInputNotification notification)
        {
            Raise<IPasswordInputNotification>(request, notification, null);
        }

        /// <summary>
        /// T is the context type, and the switch needs it to recognise an
        /// InteractionRequest&lt;T&gt;.
        /// </summary>
        private static void Raise<T>(IInteractionRequest request, T context, Action<T> callback) where T : INotification
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            switch (request)
            {
                // An exact match is tried first. For example, RaiseConfirmationInteraction with an
                // InteractionRequest<IConfirmation> lands here and hands the callback over
                // unchanged; for notifications, T is INotification itself, so they also stop here.
                case InteractionRequest<T> typed:
                    typed.Raise(context, callback);
                    break;
                case InteractionRequest<INotification> general:
                    // A null callback makes the wrapper do nothing. Otherwise the context is cast
                    // back to T before the caller's callback sees it.
                    general.Raise(context, n => callback?.Invoke((T)n));
                    break;
                default:
                    // Any other request, such as one built for an unrelated context type, is
                    // refused with this exception instead of being raised.
                    throw new ArgumentException($"The interaction request does not take a {typeof(T).Name}.", nameof(request));
            }
        }
    }
}
