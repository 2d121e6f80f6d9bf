// ReSharper disable once CheckNamespace
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.API.Model;
    using System.Drawing;

    /// <summary>
    /// Saves and restores a window's position, size and maximised flag in the UISettings returned
    /// for WindowId. Settings are read on attach, applied when the window is loaded, and written
    /// back on Closed. While the window is open it keeps restore bounds, the last Normal-state
    /// position and size. This lets a window closed while maximised or minimised still save the
    /// geometry it would return to.
    /// </summary>
    public class WindowStatePreservationBehavior : Behavior<Window>
    {
        private readonly IUISettingsHelper _settingsHelper;
        private readonly IScreenCalculator _screenCalculator;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Size used for a window with no saved size; the setters also seed the restore size.
        /// </summary>
        private double _defaultWidth;
        private double _defaultHeight;
        /// <summary>
        /// Restore bounds: the last position and size seen while WindowState was Normal. They are
        /// saved instead of the live values when the window closes in another state.
        /// </summary>
        private int _restoreX;
        private int _restoreY;
        private double _restoreWidth;
        private double _restoreHeight;
        /// <summary>
        /// Last state other than Minimized; it starts as Normal, the enum default.
        /// </summary>
        private WindowState _previousWindowState;
        private UISettings _uiSettings;

        public WindowStatePreservationBehavior(IDispatcherProvider dispatcherProvider, IUISettingsHelper settingsHelper, IScreenCalculator screenCalculator)
        {
            _dispatcher = dispatcherProvider.GetDispatcher();
            _settingsHelper = settingsHelper;
            _screenCalculator = screenCalculator;
        }

        /// <summary>
        /// Must be set before the behaviour is attached, since OnAttached looks up the settings
        /// with it.
        /// </summary>
        public Guid WindowId { get; set; }

        public double DefaultWidth
        {
            get => _defaultWidth;
            // Also sets _restoreWidth, so SaveState has a width even if no Normal-state
            // SizeChanged has been recorded.
            set => _restoreWidth = _defaultWidth = value;
        }

        public double DefaultHeight
        {
            get => _defaultHeight;
            set => _restoreHeight = _defaultHeight = value;
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            _uiSettings = _settingsHelper.GetUISettingsForWindow(WindowId);

            // A window that has already loaded will not raise Loaded again, so restore at once;
            // otherwise wait for Loaded.
            if (AssociatedObject.IsLoaded)
            {
                RestoreState();
                StartTrackingStateChanges();
            }
            else
            {
                AssociatedObject.Loaded += AssociatedObject_Loaded;
            }
        }
        
        protected override void OnDetaching()
        {
            StopTrackingStateChanges();
            base.OnDetaching();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed first, so a later Loaded does not restore and subscribe a second time.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;

            RestoreState();
            StartTrackingStateChanges();
        }

        private void StartTrackingStateChanges()
        {
            AssociatedObject.StateChanged += AssociatedObject_StateChanged;
            AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
            AssociatedObject.LocationChanged += AssociatedObject_LocationChanged;
            AssociatedObject.Closed += AssociatedObject_Closed;
        }

        private void StopTrackingStateChanges()
        {
            AssociatedObject.StateChanged -= AssociatedObject_StateChanged;
            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            AssociatedObject.LocationChanged -= AssociatedObject_LocationChanged;
            AssociatedObject.Closed -= AssociatedObject_Closed;
        }

        private void AssociatedObject_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Sizes seen while maximised or minimised are not recorded, so the restore size stays
            // the Normal one.
            if (AssociatedObject.WindowState == WindowState.Normal)
            {
                _restoreWidth = AssociatedObject.Width;
                _restoreHeight = AssociatedObject.Height;
            }
        }

        private void AssociatedObject_StateChanged(object sender, System.EventArgs e)
        {
            // Track the previous window state to allow us to determine the state the process was in when it was last saved.
            // E.G., if the process is saved in a minimised state, the next time it's opened, it should be restored in either the maximised or normal state as appropriate.
            if (AssociatedObject.WindowState != WindowState.Minimized)
            {
                _previousWindowState = AssociatedObject.WindowState;
            }
        }

        private void AssociatedObject_LocationChanged(object sender, EventArgs e)
        {
            // Queued on the dispatcher, so Left, Top and WindowState are read after this event has
            // finished rather than mid-change.
            _dispatcher.InvokeAsync(() => {
                if (AssociatedObject.WindowState == WindowState.Normal)
                {
                    // The cast truncates: a Left of 100.7 is stored as 100.
                    _restoreX = (int)AssociatedObject.Left;
                    _restoreY = (int)AssociatedObject.Top;
                }
            });
        }

        private void AssociatedObject_Closed(object sender, EventArgs e)
        {
            SaveState();
        }

        private void RestoreState()
        {
            // The centre is computed once and used both for placing a new window and for pulling
            // an off-screen one back.
            System.Drawing.Point centrePoint = _screenCalculator.CalculateCentreOfPrimaryScreen(true);
            // Saved geometry counts as absent only when both sizes are 0 or less. For example,
            // with defaults 800x600 and centre (960, 540), Left = 960 - 400 = 560 and Top = 540 -
            // 300 = 240.
            if (_uiSettings.Height <= 0 && _uiSettings.Width <= 0)
            {
                // Set up new window in the centre of the screen
                AssociatedObject.Width = _defaultWidth;
                AssociatedObject.Height = _defaultHeight;
                AssociatedObject.Left = (int)(centrePoint.X - AssociatedObject.Width / 2);
                AssociatedObject.Top = (int)(centrePoint.Y - AssociatedObject.Height / 2);
            }
            else
            {
                AssociatedObject.Width = _uiSettings.Width;
                AssociatedObject.Height = _uiSettings.Height;
                AssociatedObject.Left = _uiSettings.WindowX;
                AssociatedObject.Top = _uiSettings.WindowY;
                _restoreX = _uiSettings.WindowX;
                _restoreY = _uiSettings.WindowY;
                _restoreWidth = _uiSettings.Width;
                _restoreHeight = _uiSettings.Height;
                // WindowState is set after the bounds, so a maximised window un-maximises to the
                // stored bounds.
                AssociatedObject.WindowState = _uiSettings.Maximized ? WindowState.Maximized : WindowState.Normal;
            }

            // The bounds, truncated to ints, go to IsWindowInView. If it reports false, the window
            // keeps its size and is re-centred.
            if (!_screenCalculator.IsWindowInView(new Rectangle((int)AssociatedObject.Left, (int)AssociatedObject.Top, (int)AssociatedObject.Width, (int)AssociatedObject.Height)))
            {
                //The window was left off screen so put window in the middle of the screen
                AssociatedObject.Left = (int)(centrePoint.X - AssociatedObject.Width / 2);
                AssociatedObject.Top = (int)(centrePoint.Y - AssociatedObject.Height / 2);
            }
        }

        private void SaveState()
        {
            // In Normal state the live bounds are current; in any other state the restore bounds
            // are saved instead.
            if (AssociatedObject.WindowState == WindowState.Normal)
            {
                _uiSettings.WindowX = (int)AssociatedObject.Left;
                _uiSettings.WindowY = (int)AssociatedObject.Top;
                _uiSettings.Width = AssociatedObject.Width;
                _uiSettings.Height = AssociatedObject.Height;
            }
            else
            {
                _uiSettings.WindowX = _restoreX;
                _uiSettings.WindowY = _restoreY;
                _uiSettings.Height = _restoreHeight;
                _uiSettings.Width = _restoreWidth;
            }

            // A minimised window saves Maximized from the state it had before minimising.
            // Minimised from maximised saves true; minimised from normal saves false.
            if (AssociatedObject.WindowState == WindowState.Minimized)
            {
                _uiSettings.Maximized = _previousWindowState == WindowState.Maximized;
            }
            else
            {
                _uiSettings.Maximized = AssociatedObject.WindowState == WindowState.Maximized;
            }
            _settingsHelper.SaveAll();
        }
    }
}
