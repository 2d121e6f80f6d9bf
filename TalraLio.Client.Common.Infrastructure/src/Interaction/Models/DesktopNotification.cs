/*
 * Holds what a desktop notification window reads and writes: caption, image path, alert flag, the
 * user's dialog result, a callback that receives the notification, and a topmost flag.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
  public class DesktopNotification : Notification, IDesktopNotification
  {
    public string Caption { get; set; }
    public string ImageSource { get; set; }

    public bool IsAlert { get; set; }
    public System.Windows.Forms.DialogResult Result { get; set; }

    public Action<IDesktopNotification> Callback { get; set; }
    public bool TopMost { get; set; }
  }
}
