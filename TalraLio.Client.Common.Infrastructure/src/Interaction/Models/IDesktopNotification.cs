/*
 * Extends Prism's INotification with a WinForms dialog result, a callback that receives the
 * notification, and a topmost flag.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
  public interface IDesktopNotification : Microsoft.Practices.Prism.Interactivity.InteractionRequest.INotification
  {
    System.Windows.Forms.DialogResult Result { get; set; }
    Action<IDesktopNotification> Callback { get; set; }

    bool TopMost { get; set; }
  }
}
