/*
 * Confirmation dialog model that adds a caption, a message type, a typed callback, a default
 * choice and custom button labels.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Properties;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class DetailedConfirmation : Confirmation, IDetailedNotification
    {
        /// <summary>
        /// Confirm maps to the localized Yes text and cancel to No unless a caller sets other
        /// labels.
        /// </summary>
        public DetailedConfirmation()
        {
            CancelLabel = Resources.NotificationNoText;
            ConfirmLabel = Resources.NotificationYesText;
        }

        public string Caption { get; set; }

        public MessageType MessageType { get; set; }

        public new Action<IConfirmation> Callback { get; set; }

        public bool DefaultConfirmed { get; set; }

        public string ConfirmLabel { get; set; }

        public string CancelLabel { get; set; }
    }
}
