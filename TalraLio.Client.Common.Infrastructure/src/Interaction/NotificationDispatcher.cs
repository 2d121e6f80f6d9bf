/*
 * The three public methods differ only in the MessageType they hand to Send. Send builds the
 * notification and publishes it on the aggregator's NotificationEvent. Publishing is the only
 * effect here: nothing waits for the user.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Builds a DetailedNotification of the given severity and publishes it as a NotificationEvent,
    /// which the shell shows; the callback runs when the user closes it.
    /// </summary>
    public class NotificationDispatcher : INotificationDispatcher
    {
        /// <summary>
        /// The injected aggregator, kept for the dispatcher's lifetime and used by every send.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public NotificationDispatcher(IEventAggregator eventAggregator)
        {
            // The aggregator is stored without a null check, so a null one only fails at the first
            // Send, in GetEvent.
            _eventAggregator = eventAggregator;
        }

        public void SendErrorNotification(string title, string caption, string content, Action<INotification> callback = null)
        {
            Send(MessageType.Error, title, caption, content, callback);
        }

        public void SendWarningNotification(string title, string caption, string content, Action<INotification> callback = null)
        {
            Send(MessageType.Warning, title, caption, content, callback);
        }

        public void SendInformationNotification(string title, string caption, string content, Action<INotification> callback = null)
        {
            Send(MessageType.Information, title, caption, content, callback);
        }

        private void Send(MessageType messageType, string title, string caption, string content, Action<INotification> callback)
        {
            // Title, caption and content pass through unchanged, even when null. The callback is
            // carried on the notification and is not invoked here.
            var notification = new DetailedNotification
            {
                Title = title,
                Caption = caption,
                Content = content,
                MessageType = messageType,
                Callback = callback
            };

            _eventAggregator.GetEvent<NotificationEvent>().Publish(notification);
        }
    }
}
