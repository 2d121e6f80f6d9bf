/*
 * Toast notification model with a type, caption, image, alert flag and screen position, plus one
 * action for the callback and a separate action for dismissal; it is excluded from coverage
 * measurement.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm.UI;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    [ExcludeFromCodeCoverage]
    public class ToastNotification : Notification, IToastNotification
    {
        public NotificationType NoteType { get; set; }

        public string Caption { get; set; }

        public string ImageSource { get; set; }

        public bool IsAlert { get; set; }

        public NotificationPosition NotificationPosition { get; set; }

        public Action Callback { get; set; }

        public Action OnDismiss { get; set; }
    }
}
