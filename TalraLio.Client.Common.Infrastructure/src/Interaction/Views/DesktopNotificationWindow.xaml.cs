/*
 * Window for a desktop notification bound as its DataContext. Open sets Result to Yes and closes,
 * Ignore closes without touching Result, and closing reactivates any owner.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  [ExcludeFromCodeCoverage]
  public partial class DesktopNotificationWindow : DXWindow
  {
    public DesktopNotificationWindow()
    {
      InitializeComponent();
      Closed += TaskNotificationWindow_Closed;
    }

    private void TaskNotificationWindow_Closed(object sender, EventArgs e)
    {
      Owner?.Activate();
    }

    public IDesktopNotification Notification
    {
      get { return DataContext as IDesktopNotification; }
      set { DataContext = value; }
    }

    private void OpenButton_Click(object sender, RoutedEventArgs e)
    {
      Notification.Result = System.Windows.Forms.DialogResult.Yes;
      Close();
    }

    /// <summary>
    /// Result keeps whatever value it held before, so the caller sees Yes only after Open.
    /// </summary>
    private void IgnoreButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
