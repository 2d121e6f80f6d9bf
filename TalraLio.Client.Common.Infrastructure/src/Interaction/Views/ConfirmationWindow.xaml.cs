/*
 * Dialog that shows a Prism confirmation held as its DataContext. Yes and No write Confirmed as
 * true or false and then close the window, and closing reactivates the owner window if there is
 * one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  /// <summary>
  /// Interaction logic for ConfirmationWindow.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class ConfirmationWindow : DXWindow
  {
    public ConfirmationWindow()
    {
      InitializeComponent();
      Closed += ConfirmationWindow_Closed;
    }

    /// <summary>
    /// Activates the owner window, if the window was shown with one.
    /// </summary>
    private void ConfirmationWindow_Closed(object sender, EventArgs e)
    {
      if (Owner != null)
        Owner.Activate();
    }

    /// <summary>
    /// The getter returns null when DataContext isn't an IConfirmation, so a confirmation must be
    /// set before either button is clicked.
    /// </summary>
    public IConfirmation Confirmation
    {
      get { return DataContext as IConfirmation; }
      set { DataContext = value; }
    }

    private void YesButton_Click(object sender, RoutedEventArgs e)
    {
      // Confirmed is written before Close so that anything reacting to the close already sees the
      // answer.
      Confirmation.Confirmed = true;
      Close();
    }

    private void NoButton_Click(object sender, RoutedEventArgs e)
    {
      Confirmation.Confirmed = false;
      Close();
    }
  }
}
