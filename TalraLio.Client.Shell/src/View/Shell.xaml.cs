/*
 * Main ribbon window that registers and applies a custom DevExpress theme if it is missing, then
 * wires itself to its data context's events once loaded. Close, hide, taskbar-flash and activate
 * requests from the view model become window actions. Hide and activate are queued on the
 * dispatcher at Background priority. The last non-minimized state is tracked so activation can
 * restore it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Imaging;
using TalraLio.Client.Shell.Helper;
using TalraLio.Client.Shell.ViewModel;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Shell.View;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Application = System.Windows.Application;

namespace TalraLio.Client.Shell.View
{
    [ExcludeFromCodeCoverage]
    public partial class Shell : DXRibbonWindow, IShell
    {
        /// <summary>
        /// Starts as the enum default, Normal, until a state change records otherwise;
        /// ActivateWindow restores the window to this value.
        /// </summary>
        private WindowState _lastNonMinimizedState;

        public Shell()
        {
            // Runs before InitializeComponent, so the theme is registered and set as the
            // application theme before the XAML content is built.
            RegisterTheme();

            // Event wiring is deferred to Loaded; the constructor only registers the theme and
            // builds the XAML.
            Loaded += OnLoaded;
            
            InitializeComponent();
        }
        
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ShellWindow.Activated += Window_Activated;
            ShellWindow.StateChanged += WindowOnStateChanged;
            if (DataContext is ICloseable closeable)
            {
                closeable.RequestClose += ShellWindow.Close;
                // The Closed handler removes the RequestClose subscription again once the window
                // has closed.
                ShellWindow.Closed += WindowClosing;
            }
            if (DataContext is IShellViewModel shellViewModel)
            {
                shellViewModel.RequestHideWindow += HideShell;
                shellViewModel.HighlightTaskbar += HighlightTaskbar;
                shellViewModel.ActivateWindow += ActivateWindow;
                Show();
                // FindResource throws if a key is missing, so all four resource keys must exist.
                ShellWindow.Title = shellViewModel.IsHealthcareEnvironment ? (string)FindResource("HealthcareApplicationName") : (string)FindResource("ApplicationName");
                ShellWindow.Icon = shellViewModel.IsHealthcareEnvironment ? (BitmapSource)FindResource("HealthcareApplicationIcon") : (BitmapSource)FindResource("ApplicationIcon");
            }
        }

        private void WindowOnStateChanged(object sender, EventArgs eventArgs)
        {
            // Minimized is skipped, so after a minimize the field still holds Normal or Maximized
            // for ActivateWindow to restore.
            if(WindowState != WindowState.Minimized)
            {
                _lastNonMinimizedState = WindowState;
            }
        }

        private void ActivateWindow()
        {
            // Queued at Background priority, so it runs after pending higher-priority dispatcher
            // work; the callback returns null because DispatcherOperationCallback must return an
            // object.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(
                o =>
                {
                    Show();

                    if(WindowState == WindowState.Minimized)
                    {
                        WindowState = _lastNonMinimizedState;
                    }

                    Activate();
                    return null;
                }), null);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Ends the flashing started by HighlightTaskbar once the window gains focus.
            this.StopFlashingWindow();
        }

        private void HighlightTaskbar()
        {
            // Passes the largest possible flash count; Window_Activated stops the flashing.
            this.FlashWindow(uint.MaxValue);
        }
        
        private void WindowClosing(object sender, System.EventArgs e)
        {
            var window = (Window)sender;
            // The cast to Window above throws for a non-Window sender, so the null check only
            // covers a null sender.
            if (DataContext is ICloseable && window != null)
            {
                (DataContext as ICloseable).RequestClose -= window.Close;
                window.Closed -= WindowClosing;
            }
        }

        private void HideShell(CancelEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(
                o =>
                {
                    Hide();
                    return null;
                }), null);
            // Cancel is set synchronously, before the queued Hide runs, so the cancellation is
            // visible as soon as this handler returns.
            e.Cancel = true;
        }

        void IShell.Show()
        {
            Show();
        }

        private void RegisterTheme()
        {
            // Guarded by FindTheme, so the theme is registered and the application theme name set
            // only once, even if a second Shell is created.
            if (Theme.FindTheme("TalraLio5") == null)
            {
                Theme.RegisterTheme(new Theme("TalraLio5", "DevExpress.Xpf.Themes.TalraLio5.v19.2", "Standard Themes", null, null, null)
                {
                    AssemblyName = "DevExpress.Xpf.Themes.TalraLio5.v19.2"
                });
                ThemeManager.ApplicationThemeName = "TalraLio5";
            }
        }
    }
}
