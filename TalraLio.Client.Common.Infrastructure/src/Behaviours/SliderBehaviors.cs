/*
 * Exposes four attached ICommand properties that forward Slider interaction to commands. Three of
 * them hook the slider's Thumb, found through the template part PART_Track, for drag started,
 * delta and completed. Each of these runs its command with the slider's current Value. The fourth
 * hooks the slider's left button release and passes the value under the pointer on the track.
 * Thumb events are wired in a Loaded handler because the template parts exist only after load. The
 * getters read the command at event time, so a command assigned later is still picked up.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    [ExcludeFromCodeCoverage]
    public static class SliderBehaviors
    {
        #region Static Fields

        /// <summary>
        /// The change callback ignores the new value and only arranges for the Thumb to be hooked
        /// on load; the command itself is read when the event fires.
        /// </summary>
        public static readonly DependencyProperty DragStartedCommandProperty = DependencyProperty.RegisterAttached(
            "DragStartedCommand",
            typeof(ICommand),
            typeof(SliderBehaviors),
            new FrameworkPropertyMetadata(SetDragStartedCallback));

        public static readonly DependencyProperty DragDeltaCommandProperty = DependencyProperty.RegisterAttached(
            "DragDeltaCommand",
            typeof(ICommand),
            typeof(SliderBehaviors),
            new FrameworkPropertyMetadata(SetDragDeltaCallback));

        public static readonly DependencyProperty DragCompletedCommandProperty = DependencyProperty.RegisterAttached(
            "DragCompletedCommand",
            typeof(ICommand),
            typeof(SliderBehaviors),
            new FrameworkPropertyMetadata(SetDragCompletedCallback));

        public static readonly DependencyProperty PreviewMouseLeftButtonUpCommandProperty = DependencyProperty.RegisterAttached(
            "PreviewMouseLeftButtonUpCommand",
            typeof(ICommand),
            typeof(SliderBehaviors),
            new FrameworkPropertyMetadata(SetPreviewMouseLeftButtonUpCallback));

        #endregion


        #region Methods

        private static void SetDragStartedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (Slider)d;
            // Each property change adds another Loaded handler, but the remove-then-add on the
            // Thumb keeps exactly one DragStarted subscription however often Loaded fires.
            slider.Loaded += (sender, args) =>
                {
                    var thumb = GetThumbFromSlider(slider);
                    if (thumb != null)
                    {
                        thumb.DragStarted -= ThumbDragStarted;
                        thumb.DragStarted += ThumbDragStarted;
                    }
                };
        }

        private static void SetDragDeltaCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (Slider)d;
            slider.Loaded += (sender, args) =>
                {
                    var thumb = GetThumbFromSlider(slider);
                    if (thumb != null)
                    {
                        thumb.DragDelta -= ThumbDragDelta;
                        thumb.DragDelta += ThumbDragDelta;
                    }
                };
        }

        private static void SetDragCompletedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (Slider)d;
            slider.Loaded += (sender, args) =>
            {
                var thumb = GetThumbFromSlider(slider);
                if (thumb != null)
                {
                    thumb.DragCompleted -= ThumbDragCompleted;
                    thumb.DragCompleted += ThumbDragCompleted;
                }
            };
        }

        private static void SetPreviewMouseLeftButtonUpCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (Slider)d;
            // Removing first means reassigning the command never adds a second subscription, and a
            // null value leaves the slider unhooked.
            slider.PreviewMouseLeftButtonUp -= SliderPreviewMouseLeftButtonUp;
            if (e.NewValue != null)
            {
                slider.PreviewMouseLeftButtonUp += SliderPreviewMouseLeftButtonUp;
            }
        }

        private static void SliderPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var slider = (FrameworkElement)sender;
            // Dispatcher.Invoke runs the delegate synchronously on the slider's dispatcher thread.
            slider.Dispatcher.Invoke(
                delegate
                {
                    var command = GetPreviewMouseLeftButtonUpCommand(slider);
                    var s = e.Source as Slider;
                    // ValueFromPoint maps the pointer position on the track to a slider value; on
                    // a horizontal 0 to 100 slider, a release about a quarter of the way along
                    // gives a value near 25.
                    var track = (Track)s.Template.FindName("PART_Track", s);
                    var position = e.MouseDevice.GetPosition(track);
                    var newValue = track.ValueFromPoint(position);

                    // The command gets the value under the pointer rather than slider.Value, which
                    // a click on the track may not have changed yet.
                    command.Execute(newValue);
                });
        }

        private static void ThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            element.Dispatcher.Invoke(
                delegate
                {
                    var command = GetDragStartedCommand(element);
                    // The sender is the Thumb, so the owning slider is found by walking up the
                    // visual tree.
                    var parent = FindParentControl<Slider>(element) as Slider;
                    // The null-conditional call skips the execute when no command is set for this
                    // event.
                    command?.Execute(parent.Value);
                });
        }

        private static void ThumbDragDelta(object sender, DragDeltaEventArgs dragDeltaEventArgs)
        {
            var element = (FrameworkElement)sender;
            element.Dispatcher.Invoke(
                delegate
                {
                    var command = GetDragDeltaCommand(element);
                    var parent = FindParentControl<Slider>(element) as Slider;
                    command?.Execute(parent.Value);
                });
        }

        private static void ThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            element.Dispatcher.Invoke(
                delegate
                {
                    var command = GetDragCompletedCommand(element);
                    var parent = FindParentControl<Slider>(element) as Slider;
                    command?.Execute(parent.Value);
                });
        }

        /// <summary>
        /// Setters write straight onto the given element, which is the slider in XAML.
        /// </summary>
        public static void SetDragStartedCommand(UIElement element, ICommand value)
        {
            element.SetValue(DragStartedCommandProperty, value);
        }

        /// <summary>
        /// Getters expect a child of the slider, such as its Thumb: the search starts at the
        /// element's parent, so passing the slider itself would search its ancestors.
        /// </summary>
        public static ICommand GetDragStartedCommand(FrameworkElement element)
        {
            var slider = FindParentControl<Slider>(element);
            return (ICommand)slider.GetValue(DragStartedCommandProperty);
        }

        public static void SetDragDeltaCommand(UIElement element, ICommand value)
        {
            element.SetValue(DragDeltaCommandProperty, value);
        }

        public static ICommand GetDragDeltaCommand(FrameworkElement element)
        {
            var slider = FindParentControl<Slider>(element);
            return (ICommand)slider.GetValue(DragDeltaCommandProperty);
        }

        public static void SetDragCompletedCommand(UIElement element, ICommand value)
        {
            element.SetValue(DragCompletedCommandProperty, value);
        }

        public static ICommand GetDragCompletedCommand(FrameworkElement element)
        {
            var slider = FindParentControl<Slider>(element);
            return (ICommand)slider.GetValue(DragCompletedCommandProperty);
        }

        /// <summary>
        /// Unlike the drag getters, this one casts the element itself to Slider, because the
        /// release handler receives the slider as sender.
        /// </summary>
        private static ICommand GetPreviewMouseLeftButtonUpCommand(FrameworkElement element)
        {
            var slider = (Slider)element;
            return (ICommand)slider.GetValue(PreviewMouseLeftButtonUpCommandProperty);
        }

        public static void SetPreviewMouseLeftButtonUpCommand(UIElement element, ICommand value)
        {
            element.SetValue(PreviewMouseLeftButtonUpCommandProperty, value);
        }

        /// <summary>
        /// Returns null when the slider has no template or no PART_Track, and the Loaded handlers
        /// then skip the wiring.
        /// </summary>
        private static Thumb GetThumbFromSlider(Slider slider)
        {
            if (slider == null)
            {
                return null;
            }
            if (slider.Template == null)
            {
                return null;
            }
            var track = slider.Template.FindName("PART_Track", slider) as Track;

            if (track != null)
            {
                return track.Thumb;
            }

            return null;
        }

        /// <summary>
        /// Starts from the parent, so the control itself is never returned; the result is null when
        /// no ancestor is a T.
        /// </summary>
        private static DependencyObject FindParentControl<T>(DependencyObject control)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(control);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent;
        }

        #endregion
    }
}
