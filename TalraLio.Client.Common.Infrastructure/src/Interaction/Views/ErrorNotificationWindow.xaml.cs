/*
 * Shows an ErrorNotification bound as DataContext and lets the user close, discard or retry, or
 * copy the error text. Close, Discard and Retry each record the matching ErrorNotificationResult
 * through SetResult and then close the window. Copy takes its text from GetTextToCopy and puts it
 * on the clipboard. Both static helpers accept a null notification.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  public partial class ErrorNotificationWindow : DXWindow
  {
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public ErrorNotificationWindow()
    {
      // This handler is attached before InitializeComponent and runs on Loaded, once an owner may
      // be set. With no owner, or a minimized one, the window uses CenterScreen; otherwise it uses
      // CenterOwner.
      Loaded += (sender, e) => { WindowStartupLocation = ((Owner == null) || (Owner.WindowState == WindowState.Minimized)) ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner; };

      InitializeComponent();
      Closed += ErrorNotificationWindow_Closed;
    }

    public ErrorNotification Notification
    {
      get
      {
        return DataContext as ErrorNotification;
      }
      set
      {
        DataContext = value;
      }
    }

    private void ErrorNotificationWindow_Closed(object sender, EventArgs e)
    {
      Owner?.Activate();
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
      SetResult(Notification, ErrorNotificationResult.Close);
      Close();
    }

    private void Copy_Click(object sender, RoutedEventArgs e)
    {
      var text = GetTextToCopy(Notification);
      // An empty result means there is nothing to copy, so the clipboard is left untouched.
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      try
      {
        Clipboard.SetText(text);
      }
      catch (ExternalException ex)
      {
        // This is a non-critical operation, this should happen rarely
        Trace.TraceWarning($"Failed to copy error details to clipboard: {ex.Message}");
      }
    }

    private void Discard_Click(object sender, RoutedEventArgs e)
    {
      SetResult(Notification, ErrorNotificationResult.Discard);
      Close();
    }

    private void Retry_Click(object sender, RoutedEventArgs e)
    {
      SetResult(Notification, ErrorNotificationResult.Retry);
      Close();
    }

    internal static string GetTextToCopy(ErrorNotification notification)
    {
      var content = notification?.Content?.ToString();
      var moreInformation = notification?.MoreInformationText;
      // Non-empty MoreInformationText wins; otherwise the content's string form is used, or an
      // empty string. For example, content "Timeout" with MoreInformationText "" gives "Timeout",
      // and a null notification gives "".
      return !string.IsNullOrEmpty(moreInformation) ? moreInformation : content ?? string.Empty;
    }

    internal static void SetResult(ErrorNotification notification, ErrorNotificationResult result)
    {
      // A null notification is ignored, so the buttons still close the window when nothing is
      // bound.
      if (notification == null)
      {
        return;
      }

      notification.Result = result;
    }
  }
}
