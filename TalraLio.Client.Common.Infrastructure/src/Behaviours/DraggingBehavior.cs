/*
 * Base behaviour for starting a drag from a UserControl. While IsDragEnabled is true it listens
 * for left-button down and mouse move. Once the pointer has moved past the system drag threshold
 * with the button held, it calls ExecuteDrag, which subclasses override to perform the drag.
 * Turning IsDragEnabled on or off subscribes or unsubscribes the mouse handlers, and at most one
 * drag fires per button press.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Controls;
    using TalraLio.Client.Common.Infrastructure.Interaction;

    public class DraggingBehavior : Behavior<UserControl>
    {
        public static readonly DependencyProperty IsDragEnabledProperty = 
            DependencyProperty.Register(
            "IsDragEnabled", 
            typeof(bool), 
            typeof(DraggingBehavior), 
            new FrameworkPropertyMetadata(IsDragEnabledChanged));

        /// <summary>
        /// Guards AttachEvents so that enabling twice does not add the handlers twice.
        /// </summary>
        private bool _isAttached;
        private Point _startPosition;
        private bool _isDragExecuted;

        protected override void OnAttached()
        {
            base.OnAttached();

            if (IsDragEnabled)
            {
                AttachEvents();
            }
        }

        public bool IsDragEnabled
        {
            get { return (bool)GetValue(IsDragEnabledProperty); }
            set { SetValue(IsDragEnabledProperty, value); }
        }

        /// <summary>
        /// Empty hook for subclasses. The sender is the control whose MouseMove crossed the
        /// threshold.
        /// </summary>
        protected virtual void ExecuteDrag(DependencyObject sender)
        {
        }

        /// <summary>
        /// Casts the attached control to IDraggable, so reading this throws InvalidCastException if
        /// the control does not implement it.
        /// </summary>
        protected IDraggable DragObject
        {
            get { return (IDraggable)AssociatedObject; }
        }

        private static void IsDragEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var sender = (DraggingBehavior) obj;

            // Before attach there is no control yet; OnAttached picks up the current value.
            if (sender.AssociatedObject == null)
            {
                return;
            }

            if (sender.IsDragEnabled)
            {
                sender.AttachEvents();
            }
            else
            {
                sender.DetachEvents();
            }
        }

        private void AttachEvents()
        {
            if (_isAttached)
            {
                return;
            }

            AssociatedObject.MouseLeftButtonDown += MouseLeftButtonDown;
            AssociatedObject.MouseMove += MouseMove;

            _isAttached = true;
        }

        private void DetachEvents()
        {
            AssociatedObject.MouseLeftButtonDown -= MouseLeftButtonDown;
            AssociatedObject.MouseMove -= MouseMove;

            _isAttached = false;
        }

        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPosition = e.GetPosition(null);
            // Cleared on each press and set after a drag starts, so one press yields at most one
            // ExecuteDrag call.
            _isDragExecuted = false;
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragExecuted)
            {
                return;
            }

            var currentPosition = e.GetPosition(null);
            var diff = _startPosition - currentPosition;

            // Either axis past its own threshold is enough. With both thresholds at 4, a move from
            // (100,100) to (103,106) gives |diff.X| 3 and |diff.Y| 6, so the drag starts.
            if (e.LeftButton == MouseButtonState.Pressed &&
                (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                ExecuteDrag((DependencyObject)sender);
                _isDragExecuted = true;
            }
        }
    }
}
