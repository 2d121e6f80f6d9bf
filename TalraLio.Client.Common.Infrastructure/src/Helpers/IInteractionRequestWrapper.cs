using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// An interaction request that can be raised through an interface.
    /// </summary>
    public interface IInteractionRequestWrapper<T> where T : INotification
    {
        void Raise(T notificationContext, Action<T> callback);
    }
}
