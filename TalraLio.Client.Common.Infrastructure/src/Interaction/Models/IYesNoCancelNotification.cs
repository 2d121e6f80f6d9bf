/*
 * Declares the answer-carrying context of a yes/no/cancel prompt: text and labels go in, and a
 * WinForms DialogResult comes out.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// A yes / no (/ cancel) question; Result holds the answer.
    /// </summary>
    public interface IYesNoCancelNotification : INotification
    {
        string Caption { get; set; }

        MessageType MessageType { get; set; }

        string YesLabel { get; set; }

        string NoLabel { get; set; }

        string CancelLabel { get; set; }

        bool ShowCancel { get; set; }

        /// <summary>
        /// This is System.Windows.Forms.DialogResult, whose values include Yes, No and Cancel.
        /// </summary>
        DialogResult Result { get; set; }

        Action<IYesNoCancelNotification> Callback { get; set; }
    }
}
