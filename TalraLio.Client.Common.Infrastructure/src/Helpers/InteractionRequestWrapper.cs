/*
 * Puts a Prism interaction request behind an interface, passing Raise straight to the wrapped
 * request so raising code can be given a substitute.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class InteractionRequestWrapper<T> : IInteractionRequestWrapper<T> where T : INotification
    {
        private readonly InteractionRequest<T> _innerRequest;

        public InteractionRequestWrapper(InteractionRequest<T> request)
        {
            _innerRequest = request;
        }

        public void Raise(T notificationContext, System.Action<T> callback)
        {
            _innerRequest.Raise(notificationContext, callback);
        }
    }
}
