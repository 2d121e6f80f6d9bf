/*
 * Notification model carrying a caption, a message type, a typed callback, optional
 * more-information text and a do-not-show-again option, with checkbox visibility and checked state
 * kept in separate flags.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class DetailedNotification : Notification, IDetailedNotification
    {
        public string Caption { get; set; }

        public MessageType MessageType { get; set; }

        public new Action<INotification> Callback { get; set; }

        public bool ShowDoNotShowAgainCheckBox { get; set; }

        public bool DoNotShowAgain { get; set; }

        public string MoreInformationText { get; set; }
    }
}
