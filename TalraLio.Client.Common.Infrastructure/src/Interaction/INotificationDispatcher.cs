using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Sends a message to the user through the shell (title, caption, content and severity).
    /// </summary>
    public interface INotificationDispatcher
    {
        void SendErrorNotification(string title, string caption, string content, Action<INotification> callback = null);

        void SendWarningNotification(string title, string caption, string content, Action<INotification> callback = null);

        void SendInformationNotification(string title, string caption, string content, Action<INotification> callback = null);
    }
}
