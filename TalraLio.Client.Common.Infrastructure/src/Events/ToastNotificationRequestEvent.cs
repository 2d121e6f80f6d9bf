/*
 * Wraps a toast notification as the payload of a Prism event, so publishers can request a toast
 * through the event aggregator.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for ToastNotificationRequestEvent
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ToastNotificationRequestEventArgs : ToastNotification
    {
        public ToastNotificationRequestEventArgs(NotificationType noteType, string caption, object content, string imageSource)
        {
            NoteType = noteType;
            Caption = caption;
            Content = content;
            ImageSource = imageSource;

            // Position is not a constructor argument, so every instance starts at the bottom
            // right.
            NotificationPosition = NotificationPosition.BottomRight;
        }
    }

    /// <summary>
    /// Event to show a toast notification
    /// </summary>
    public class ToastNotificationRequestEvent : PubSubEvent<ToastNotificationRequestEventArgs>
    {
    }
}
