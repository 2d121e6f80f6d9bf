/*
 * Three-way question model whose answer is stored as a Windows Forms DialogResult and handed back
 * through a typed callback. Button labels default to the localized Yes, No and Cancel texts, and
 * the Cancel button is shown unless ShowCancel is cleared.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;
using System.Windows.Forms;
using TalraLio.Client.Common.Infrastructure.Properties;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class YesNoCancelNotification : Notification, IYesNoCancelNotification
    {
        public YesNoCancelNotification()
        {
            YesLabel = Resources.NotificationYesText;
            NoLabel = Resources.NotificationNoText;
            CancelLabel = Resources.NotificationCancelText;
            ShowCancel = true;
        }

        public string Caption { get; set; }

        public MessageType MessageType { get; set; }

        public string YesLabel { get; set; }
        public string NoLabel { get; set; }
        public string CancelLabel { get; set; }

        public bool ShowCancel { get; set; }

        public DialogResult Result { get; set; }

        public Action<IYesNoCancelNotification> Callback { get; set; }
    }
}
