/*
 * Code-behind that takes its view model from the service locator and, once loaded into a window,
 * connects the view model's close request to that window's Close. When the window closes, both
 * handlers are removed again, so the view model, which the global close command keeps registered,
 * stops referencing the window.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Infrastructure.Dialogs.ViewModel;
using CommonServiceLocator;
namespace TalraLio.Client.Infrastructure.Dialogs.View 
{
    [ExcludeFromCodeCoverage]
    public partial class ProgressView : UserControl, IProgressView
    {
        public ProgressView()
        {
            InitializeComponent();

            DataContext = ServiceLocator.Current.GetInstance<IProgressViewModel>();

            Loaded += ProgressViewLoaded;
        }

        /// <summary>
        /// Wiring waits for Loaded because Window.GetWindow finds no window before the control is
        /// in one; if either check fails, nothing is connected.
        /// </summary>
        private void ProgressViewLoaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);

            if (DataContext is Common.Infrastructure.Interfaces.ICloseable && window != null)
            {
                ((Common.Infrastructure.Interfaces.ICloseable)DataContext).RequestClose += window.Close;
                window.Closed += WindowClosing;
            }
        }

        /// <summary>
        /// Handles Closed despite its name; the sender is the window subscribed to in
        /// ProgressViewLoaded.
        /// </summary>
        private void WindowClosing(object sender, EventArgs e)
        {
            var window = (Window)sender;

            if (DataContext is Common.Infrastructure.Interfaces.ICloseable && window != null)
            {
                ((Common.Infrastructure.Interfaces.ICloseable)DataContext).RequestClose -= window.Close;
                window.Closed -= WindowClosing;
            }
        }
    }
}
