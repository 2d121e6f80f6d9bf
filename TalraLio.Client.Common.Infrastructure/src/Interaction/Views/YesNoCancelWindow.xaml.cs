/*
 * Three-button dialog for an IYesNoCancelNotification bound as its DataContext. Yes, No and Cancel
 * each store the matching WinForms DialogResult in the notification's Result and then close the
 * window. Closing it any other way leaves Result unchanged. Closing reactivates the owner.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  [ExcludeFromCodeCoverage]
  public partial class YesNoCancelWindow : DXWindow
  {
    public YesNoCancelWindow()
    {
      InitializeComponent();
      Closed += YesNoCancelWindow_Closed;
    }

    /// <summary>
    /// Owner is activated only when the window was shown with an owner.
    /// </summary>
    private void YesNoCancelWindow_Closed(object sender, EventArgs e)
    {
      if (Owner != null)
        Owner.Activate();
    }

    /// <summary>
    /// The getter returns null when DataContext isn't an IYesNoCancelNotification, so one must be
    /// set before any button is clicked.
    /// </summary>
    public IYesNoCancelNotification Notification
    {
      get { return DataContext as IYesNoCancelNotification; }
      set { DataContext = value; }
    }

    private void YesButton_Click(object sender, RoutedEventArgs e)
    {
      Notification.Result = System.Windows.Forms.DialogResult.Yes;
      Close();
    }

    private void NoButton_Click(object sender, RoutedEventArgs e)
    {
      Notification.Result = System.Windows.Forms.DialogResult.No;
      Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      Notification.Result = System.Windows.Forms.DialogResult.Cancel;
      Close();
    }
  }
}
