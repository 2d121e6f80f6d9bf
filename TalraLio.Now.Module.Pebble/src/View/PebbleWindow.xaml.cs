/*
 * Provides the pebble window's code-behind. It exposes the window as a dockable window whose
 * docking area is the SpinnerBackground element, with sizes corrected for ScaleTransforms on the
 * element and its ancestors. Dragging with the left button moves the window and then publishes
 * DockableWindowMovedEvent. A mouse-down records the window's screen position, and mouse-up
 * handlers compare against it to tell a drag from a click, saving settings after a drag. Dropped
 * URLs, files or Outlook items are passed to the view model held in DataContext.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Now.Infrastructure.Events;
using TalraLio.Now.Infrastructure.Interfaces;
using TalraLio.Now.Module.Pebble.Interfaces;

namespace TalraLio.Now.Module.Pebble.View
{
    /// <summary>
    /// Pebble window
    /// </summary>
    public partial class PebbleWindow : Window, IPebbleWindow, IDockableWindow
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// A bubbling routed event registered under the name "Visibility"; VisibilityHandler adds
        /// and removes handlers for it on this window.
        /// </summary>
        public static readonly RoutedEvent VisibilityChanged =
            EventManager.RegisterRoutedEvent("Visibility",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(PebbleWindow));

        public event RoutedEventHandler VisibilityHandler
        {
            add { AddHandler(VisibilityChanged, value); }
            remove { RemoveHandler(VisibilityChanged, value); }
        }

        /// <summary>
        /// The window's screen origin captured at mouse-down, compared on mouse-up to detect
        /// whether the window was dragged.
        /// </summary>
        private Point _windowPosition;
        public PebbleWindow(IEventAggregator eventAggregator)
        {
            this._eventAggregator = eventAggregator;
            InitializeComponent();
        }

        /// <summary>
        /// Width and Height report the scaled size of Layer_1; their setters discard the value
        /// because the size is derived.
        /// </summary>
        double IDockableWindow.Width
        {
            get => GetActualSize(Layer_1).Width;
            set { }
        }

        double IDockableWindow.Height
        {
            get => GetActualSize(Layer_1).Height;
            set { }
        }

        /// <summary>
        /// This adds the window's Left to SpinnerBackground's Canvas.Left, and that offset is not
        /// scaled. If Canvas.Left is unset, its default NaN makes the result NaN.
        /// </summary>
        public double DockingAreaLeft
        {
            get => Left + Canvas.GetLeft(SpinnerBackground);
            set { }
        }

        /// <summary>
        /// Walks up the logical tree from the control and multiplies the size by each
        /// ScaleTransform found. For example, 100x40 inside a parent scaled 1.5 gives 150x60. The
        /// type check is exact, so a subclass such as PebbleWindow is still visited; the walk ends
        /// when the parent is null or is not a FrameworkElement.
        /// </summary>
        public static Size GetActualSize(FrameworkElement control)
        {
            var size = new Size(control.ActualWidth, control.ActualHeight);
            for (DependencyObject element = control; element is FrameworkElement && element.GetType() != typeof(Window);
                element = LogicalTreeHelper.GetParent(element))
            {
                var scale = FindScaleTransform((element as FrameworkElement).RenderTransform);
                if (scale != null)
                {
                    size.Width *= scale.ScaleX;
                    size.Height *= scale.ScaleY;
                }
            }

            return size;
        }

        /// <summary>
        /// Only the first ScaleTransform among a group's direct children is found; nested groups
        /// are not searched. A null or other transform returns null.
        /// </summary>
        public static ScaleTransform FindScaleTransform(Transform hayStack)
        {
            if (hayStack is ScaleTransform transform)
                return transform;

            if (hayStack is TransformGroup group)
            {
                var item = group.Children.OfType<ScaleTransform>().FirstOrDefault();
                if (item != null)
                    return item;
            }

            return null;
        }

        public double DockingAreaTop
        {
            get => Top + Canvas.GetTop(SpinnerBackground);
            set { }
        }

        /// <summary>
        /// Width and height use the scaled size, while the left and top offsets above do not.
        /// </summary>
        public double DockingAreaWidth
        {
            get => GetActualSize(SpinnerBackground).Width;
            set { }
        }

        public double DockingAreaHeight
        {
            get => GetActualSize(SpinnerBackground).Height;
            set { }
        }

        /// <summary>
        /// DragMove returns only once the button is released, so the moved event is published after
        /// the drag ends, with the final position.
        /// </summary>
        private void UIElement_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
                this._eventAggregator.GetEvent<DockableWindowMovedEvent>()
                    .Publish(new DockableWindowMovedArgs(this));
            }
        }

        void IPebbleWindow.Show()
        {
            this.Show();
        }

        void IPebbleWindow.Close()
        {
            this.Close();
        }

        /// <summary>
        /// If the window's origin has moved since mouse-down, the release ends a drag, so marking
        /// it handled stops it from routing further as a click.
        /// </summary>
        private void PebbleWindow_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.PointToScreen(new Point(0, 0)).Equals(_windowPosition))
            {
                e.Handled = true;
            }
        }

        private void PebbleWindow_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            _windowPosition = this.PointToScreen(new Point(0, 0));
        }

        /// <summary>
        /// Every key is swallowed unless Return is down at that moment, so no other key reaches
        /// controls in this window.
        /// </summary>
        private void PebbleWindow_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (!Keyboard.IsKeyDown(Key.Return))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Settings are saved only when the window was actually dragged; the null-conditional call
        /// does nothing if DataContext is not the pebble view model.
        /// </summary>
        private void PebbleWindow_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.PointToScreen(new Point(0, 0)).Equals(_windowPosition))
            {
                (this.DataContext as IPebbleWindowViewModel)?.SaveWindowSettings();
                e.Handled = true;
            }
        }

        double IDockableWindow.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        double IDockableWindow.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        /// <summary>
        /// The checks run in a fixed order, URL, then files, then Outlook items, and the first
        /// match wins. Nothing happens without a pebble view model in DataContext.
        /// </summary>
        private void PebbleWindow_OnDrop(object sender, DragEventArgs e)
        {
            if (e != null)
            {
                if (DataContext is IPebbleWindowViewModel pebbleViewModel)
                {
                    DropHelper dropHelper = new DropHelper(new OutlookDataObject(e.Data));
                    if (dropHelper.IsValidUrlDrop)
                    {
                        pebbleViewModel.DropFiles(dropHelper.GetUrlDrop());
                    }
                    else if (dropHelper.IsValidDrop)
                    {
                        pebbleViewModel.DropFiles(dropHelper.GetFilesDrop());
                    }
                    else if (dropHelper.IsOutlookFileDrop)
                    {
                        var outlookDroppedArgs = new OutlookDropArgs
                        {
                            FileNames = dropHelper.GetOutlookFileNames(),
                            FileContents = dropHelper.GetOutlookFileContents()
                        };

                        pebbleViewModel.DropFilesContents(outlookDroppedArgs);
                    }
                }
            }
        }
    }
}
