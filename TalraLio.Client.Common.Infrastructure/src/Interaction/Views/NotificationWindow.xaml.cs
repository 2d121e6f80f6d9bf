/*
 * Plain notification window with a single Close button. The startup location is chosen in the
 * constructor before the components load. Closing the window reactivates its owner, if it has one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  /// <summary>
  /// Interaction logic for NotificationWindow.xaml
  /// </summary>
  public partial class NotificationWindow : DXWindow
  {
    [ExcludeFromCodeCoverage]
    public NotificationWindow()
    {
      WindowStartupLocation = Owner != null && Owner.WindowState != WindowState.Minimized
                                ? WindowStartupLocation.CenterOwner
                                : WindowStartupLocation.CenterScreen;

      InitializeComponent();
      Closed += NotificationWindow_Closed;
    }

    private void NotificationWindow_Closed(object sender, EventArgs e)
    {
      Owner?.Activate();
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
