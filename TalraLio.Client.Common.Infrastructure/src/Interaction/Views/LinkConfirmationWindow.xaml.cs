/*
 * Confirmation window, centred on screen, with a confirmation bound as its DataContext. On load, a
 * LinkDragConfirmation gets this window's Close as its CloseCallback, so its OK and Cancel
 * commands close the window.
 */
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  public partial class LinkConfirmationWindow : DXWindow
  {
    public LinkConfirmationWindow()
    {
      InitializeComponent();
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      Loaded += LinkConfirmationWindow_Loaded;
    }

    private void LinkConfirmationWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Only LinkDragConfirmation exposes CloseCallback; other confirmation types are shown
      // without one.
      if (Confirmation is LinkDragConfirmation)
      {
        (Confirmation as LinkDragConfirmation).CloseCallback = Close;
      }
    }

    public IConfirmation Confirmation
    {
      get { return DataContext as IConfirmation; }
      set { DataContext = value; }
    }
  }
}
