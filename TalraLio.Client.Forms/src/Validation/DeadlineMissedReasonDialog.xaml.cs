/*
 * Code-behind for the missed-deadline dialog view filled by Prism navigation: OnNavigatedTo takes
 * the view model from the "DataContext" navigation parameter, and once loaded the view hooks its
 * RequestClose to set the host window's DialogResult and close it.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Forms.Validation
{
  [ExcludeFromCodeCoverage]
  public partial class DeadlineMissedReasonDialog : IDeadlineMissedReasonDialog, INavigationAware
  {
    public DeadlineMissedReasonDialog(IDeadlineMissedDialogViewModel vm)
    {
      InitializeComponent();
      Loaded += DeadlineMissedReasonDialog_Loaded;
    }

    private void DeadlineMissedReasonDialog_Loaded(object sender, RoutedEventArgs e)
    {
      var window = Window.GetWindow(this);
      if (DataContext is IDeadlineMissedDialogViewModel vm && window != null)
      {
        // Setting DialogResult throws on a window not shown modally, so the exception is swallowed
        // and the window is closed either way.
        vm.RequestClose += args =>
        {
          try
          {
            window.DialogResult = args.DialogResult;
          }
          catch (InvalidOperationException)
          {
            // DialogResult can only be set on a window shown with ShowDialog.
          }
          window.Close();
        };

        window.Closed += WindowClosing;
      }
    }

    /// <summary>
    /// After the window closes, this detaches itself from Closed and, when the DataContext is
    /// ICloseable, unsubscribes window.Close from its RequestClose.
    /// </summary>
    private void WindowClosing(object sender, EventArgs e)
    {
      var window = (Window)sender;
      if (DataContext is ICloseable context && window != null)
      {
        context.RequestClose -= window.Close;
        window.Closed -= WindowClosing;
      }
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      DataContext = (IDeadlineMissedDialogViewModel)navigationContext.Parameters["DataContext"];
    }

    /// <summary>
    /// Returning false makes Prism create a new view for each navigation instead of reusing this
    /// one.
    /// </summary>
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      return false;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }
  }

}
