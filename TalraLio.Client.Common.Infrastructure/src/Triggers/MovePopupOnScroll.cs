using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Triggers
{
    /// <summary>
    /// Keeps an open popup in step with scrolling of a ScrollViewer that contains PopupHost, and
    /// closes it once the host leaves the viewport. Any other trigger parameter closes an open
    /// popup.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is not an easily testable unit.")]
    public class MovePopupOnScroll : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty PopupHostProperty =
            DependencyProperty.Register("PopupHost", typeof(FrameworkElement), typeof(MovePopupOnScroll), new PropertyMetadata(null));

        public FrameworkElement PopupHost
        {
            get { return (FrameworkElement)GetValue(PopupHostProperty); }
            set { SetValue(PopupHostProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            Popup popup = this.AssociatedObject as Popup;

            if (parameter is ScrollChangedEventArgs e && popup != null)
            {
                // Only scrolls of an ancestor of PopupHost are tracked. Scrolls of unrelated
                // viewers change nothing.
                if (e.OriginalSource is FrameworkElement originalSource && PopupHost != null 
                    && originalSource.IsAncestorOf(PopupHost) && popup.IsOpen)
                {
                    // Check the popup is underneath the control, and not across the whole of the screen (scrolling off
                    // the top). Note example below - when the pop up on the right is open and not in use, we want to close
                    // it, but not when the pop up on the left is open
                    // ---------         ---------------
                    // | BUTTON |        |             |
                    // ---------        |             |
                    // |              |  |             |
                    // |              |  |             |
                    // |              |  |             |
                    // |              |   -------------
                    // ----------------

                    Point relativeLocation = PopupHost.GetPosition(e.OriginalSource as FrameworkElement);
                    // The host lies above the top or below the bottom of the visible area.
                    if (relativeLocation.Y < 0 || relativeLocation.Y > e.ViewportHeight)
                    {
                        popup.IsOpen = false;
                    }
                    else
                    {
                        // A positive VerticalChange, from content scrolling down, lowers the
                        // offset so the popup moves up with its host.
                        popup.VerticalOffset = popup.VerticalOffset - e.VerticalChange;
                        popup.InvalidateVisual();
                    }

                }
            }
            else if (popup != null)
            {
                // Reached for any parameter that is not a scroll change.
                if (popup.IsOpen)
                {
                    popup.IsOpen = false;
                }
            }
        }
    }
}
