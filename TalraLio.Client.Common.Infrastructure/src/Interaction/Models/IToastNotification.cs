using System;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// A toast: what it shows, where, and what runs when it is clicked or dismissed.
    /// </summary>
    public interface IToastNotification : INotification
    {
        NotificationType NoteType { get; set; }

        string Caption { get; set; }

        string ImageSource { get; set; }

        bool IsAlert { get; set; }

        NotificationPosition NotificationPosition { get; set; }

        Action Callback { get; set; }

        Action OnDismiss { get; set; }
    }
}
