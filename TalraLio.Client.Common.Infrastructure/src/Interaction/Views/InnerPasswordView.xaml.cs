/*
 * Password-input view hosted in a Prism region, which receives its IPasswordInputNotification
 * through the "DataContext" navigation parameter. Once loaded inside a window, it points the
 * notification's CloseCallback at closing that window with DialogResult true. When that window
 * closes, it removes the window's Close from the ICloseable RequestClose event and detaches its
 * own closed handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  public partial class InnerPasswordView : UserControl, IInnerPassword
  {
    public InnerPasswordView()
    {
      InitializeComponent();
      Loaded += InnerPasswordView_Loaded;
    }

    private void InnerPasswordView_Loaded(object sender, RoutedEventArgs e)
    {
      // Window.GetWindow returns null when the view isn't hosted in a window, and then no callback
      // is wired.
      Window window = Window.GetWindow(this);
      if (DataContext is IPasswordInputNotification && window != null)
      {
        (DataContext as IPasswordInputNotification).CloseCallback = () =>
                                                                    {
                                                                      // WPF allows DialogResult to be set only on a window
                                                                      // shown with ShowDialog.
                                                                      window.DialogResult = true;
                                                                      window.Close();
                                                                    };
        window.Closed += WindowClosing;
      }
    }

    private void WindowClosing(object sender, EventArgs e)
    {
      Window win = (Window) sender;
      if (DataContext is ICloseable && win != null)
      {
        (DataContext as ICloseable).RequestClose -= win.Close;
        win.Closed -= WindowClosing;
      }
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      // The notification arrives as a navigation parameter, not through binding, so it becomes the
      // DataContext here before Loaded wires the callback.
      DataContext = (IPasswordInputNotification)navigationContext.Parameters["DataContext"];
    }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      // Returning false makes Prism create a new view for each navigation rather than reuse this
      // one.
      return false;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }
  }
}
