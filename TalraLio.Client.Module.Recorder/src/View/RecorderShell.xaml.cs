/*
 * Window for the recorder. The constructor makes the injected view model the DataContext,
 * registers the shell with the context manager and listens for the view model's show and hide
 * requests. On Loaded, the shell makes the minimize button and control box visible and binds the
 * shrink and stretch template buttons to view-model properties and commands. If the view model is
 * ICloseable, its close request is also wired to the hosting window. When that window closes,
 * these subscriptions are removed and the shell unregisters. Shortcut keys are swallowed while a
 * notification window owned by this shell is open.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Views;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.Model;

namespace TalraLio.Client.Module.Recorder.View
{
    [ExcludeFromCodeCoverage]
    public partial class RecorderShell : IRecorderShell, IDependencyObject, IRecorderLayoutView
    {
        #region Data

        /// <summary>
        /// Backs LayoutMode and starts as RecorderContext.Playback until something sets it.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty =
            DependencyProperty.Register("LayoutMode", typeof(RecorderContext), typeof(RecorderShell),
            new PropertyMetadata(RecorderContext.Playback));

        private readonly IRecorderShellViewModel _viewModel;

        private Button _shrinkButton;
        private Button _stretchButton;
        private const string PartShrinkButton = "PART_ShrinkButton";
        private const string PartStretchButton = "PART_StretchButton";
        /// <summary>
        /// App setting key read once in the constructor. Only the value "false", in any casing,
        /// changes anything.
        /// </summary>
        private const string EventsHelperAppSetting = "EnableClearAutomationEventsHelper";
        private readonly IRecorderContextManager _recorderContextManager;

        #endregion

        #region Construction / Destruction

        public RecorderShell(IRecorderShellViewModel viewModel, IRecorderContextManager recorderContextManager)
        {
            _viewModel = viewModel;
            InitializeComponent();
            // Reads the config switch while the window is still being built, before the
            // DataContext is assigned and before any load handling runs.
            SetAutomationEventsHelper();
            DataContext = viewModel;
            Loaded += WindowLoaded;
            KeyDown += OnKeyDown;
            _recorderContextManager = recorderContextManager;
            // The matching Unregister happens only in WindowClosed. That handler is attached on
            // Loaded only when the DataContext is ICloseable and a hosting window is found.
            _recorderContextManager.Register(this);

            _viewModel.ShowRequested += ViewModel_ShowRequested;
            _viewModel.HideRequested += ViewModel_HideRequested;
        }

        private void ViewModel_ShowRequested(object sender, EventArgs e)
        {
            // Focus follows Show so that keyboard input, and with it OnKeyDown, reaches the shell
            // once it is displayed.
            Show();
            Focus();
        }

        private void ViewModel_HideRequested(object sender, EventArgs e)
        {
            Hide();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            LoadButtons();

            // Listen to the close request for the parent window. This is instead of adding an Event Trigger to the XAML
            // to listen for the event.
            var window = Window.GetWindow(this);
            // This is the view model set in the constructor, so the close wiring depends on it
            // implementing ICloseable.
            var closable = DataContext as ICloseable;
            if (closable != null && window != null)
            {
                closable.RequestClose += window.Close;
                window.Closed += WindowClosed;
            }
            // Every later ResizeMode change re-derives SizeToContent through ResizeModeChanged.
            new PropertyChangeNotifier(this, Window.ResizeModeProperty).ValueChanged += ResizeModeChanged;

        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // The sender is the hosting window found in WindowLoaded, because that is the only
            // place this handler is attached.
            Window window = (Window)sender;
            ICloseable closable = DataContext as ICloseable;
            if (closable != null && window != null)
            {
                closable.RequestClose -= window.Close;
                window.Closed -= WindowClosed;
            }
            // Unregistering here balances the Register call in the constructor.
            _recorderContextManager.Unregister(this);

            _viewModel.ShowRequested -= ViewModel_ShowRequested;
            _viewModel.HideRequested -= ViewModel_HideRequested;
        }

        #endregion

        #region IRecorderLayoutView Implementation

        /// <summary>
        /// Gets and sets the layout mode of the recorder shell.
        /// </summary>
        public RecorderContext LayoutMode
        {
            get { return (RecorderContext)GetValue(LayoutModeProperty); }
            set { SetValue(LayoutModeProperty, value); }
        }

        #endregion

        #region Private Helpers --------

        private void LoadButtons()
        {
            // DX window template parts are located by the names of their enum values. A part
            // missing from the template yields null and is skipped.
            FrameworkElement minimizeButton =
                LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.MinimizeButton.ToString());
            FrameworkElement controlBox =
                LayoutHelper.FindElementByName(this, DXWindow.OtherParts.ControlBox.ToString());

            if (minimizeButton != null)
            {
                minimizeButton.SetValue(UIElement.VisibilityProperty, Visibility.Visible);
            }
            if (controlBox != null)
            {
                controlBox.SetValue(UIElement.VisibilityProperty, Visibility.Visible);
            }
            LoadShrinkExpandButtons();
        }

        private void LoadShrinkExpandButtons()
        {
            // Lookup and binding run only while both fields are still null. Once either button has
            // been found, a repeated Loaded event does not add the bindings a second time.
            if (_shrinkButton == null && _stretchButton == null)
            {
                _shrinkButton = LayoutHelper.FindElementByName(this, PartShrinkButton) as Button;
                _stretchButton = LayoutHelper.FindElementByName(this, PartStretchButton) as Button;

                if (_stretchButton != null)
                {
                    _stretchButton.SetBinding(UIElement.VisibilityProperty,
                        CreateBinding("CanExpand", new BoolToVisibilityConverter()));
                    _stretchButton.SetBinding(ButtonBase.CommandProperty, CreateBinding("ExpandCommand"));
                }
                if (_shrinkButton != null)
                {
                    _shrinkButton.SetBinding(UIElement.VisibilityProperty,
                        CreateBinding("CanShrink", new BoolToVisibilityConverter()));
                    _shrinkButton.SetBinding(ButtonBase.CommandProperty, CreateBinding("ShrinkCommand"));
                }
            }
        }

        private Binding CreateBinding(string propertyPath)
        {
            // Source is the DataContext object at the moment of the call, so these bindings keep
            // pointing at that view model even if DataContext changes later.
            return new Binding { Source = DataContext, Path = new PropertyPath(propertyPath) };
        }

        private Binding CreateBinding(string propertyPath, IValueConverter converter)
        {
            return new Binding { Source = DataContext, Path = new PropertyPath(propertyPath), Converter = converter };
        }
        
        private void ResizeModeChanged(object sender, EventArgs e)
        {
            // For example, ResizeMode.CanMinimize gives Width | Height, so the window sizes to its
            // content. CanResize, NoResize or any other mode gives Manual.
            SizeToContent = ResizeMode == ResizeMode.CanMinimize ? (SizeToContent.Width | SizeToContent.Height) : SizeToContent.Manual;
        }

        private void SetAutomationEventsHelper()
        {
            // Only an explicit "false" value (such as "False" or "FALSE") disables the helper. A
            // missing, empty, "true" or any other value leaves it as it is.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[EventsHelperAppSetting])
                && bool.FalseString.Equals(ConfigurationManager.AppSettings[EventsHelperAppSetting], StringComparison.InvariantCultureIgnoreCase)
                )
                ClearAutomationEventsHelper.IsEnabled = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // The key is marked handled only when it is a shortcut and an owned notification is
            // showing. In every other case it propagates normally.
            if (ShortcutKeys.IsShortcut(Keyboard.Modifiers, e.Key) && IsRecorderNotificationShowing())
            {
                // Ignore the event to prevent Windows sound
                e.Handled = true;
            }
        }
        
        private bool IsRecorderNotificationShowing()
        {
            // Any stops at the first owned notification. Because IsOwnedByRecorder activates the
            // window it matches, this check also brings that notification to the front.
            return Application.Current.Windows.OfType<NotificationWindow>().Any(IsOwnedByRecorder);
        }
        
        private bool IsOwnedByRecorder(NotificationWindow window)
        {
            // Notifications owned by other windows are ignored and are not activated.
            if (window.Owner == this)
            {
                window.Activate();
                return true;
            }
            return false;
        }

        #endregion

        #region IRecorderShell Implementation
        /// <summary>
        /// The explicit interface members simply forward to the Window's own Show, IsVisible,
        /// Activate and WindowState.
        /// </summary>
        void IRecorderShell.Show()
        {
            Show();
        }
        bool IRecorderShell.IsVisible
        {
            get { return IsVisible; }
        }
        bool IRecorderShell.Activate()
        {
            return Activate();
        }

        WindowState IRecorderShell.WindowState
        {
            get { return WindowState; }
            set { WindowState = value;}
        }
        #endregion

        #region IDependencyObject Implementation
        /// <summary>
        /// Passes straight through to the DependencyObject's GetValue and SetValue.
        /// </summary>
        object IDependencyObject.GetValue(DependencyProperty dp)
        {
            return GetValue(dp);
        }
        void IDependencyObject.SetValue(DependencyProperty dp, object value)
        {
            SetValue(dp, value);
        }
        #endregion
    }
}
