/*
 * Three attached properties that redirect focus to a target element. On forwards keyboard focus to
 * the target whenever the host gets focus. Force does the same and also focuses the target once
 * the host has loaded. FocusWhenVisible focuses the target each time the host becomes visible.
 * Each change callback reads the target back from the host and subscribes a handler on the host
 * only when the target is not null.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Windows;
    using System.Windows.Input;

    public static class KeyboardFocus
    {
        public static readonly DependencyProperty OnProperty = DependencyProperty.RegisterAttached(
            "On",
            typeof(FrameworkElement),
            typeof(KeyboardFocus),
            new PropertyMetadata(OnSetCallback));

        public static readonly DependencyProperty ForceProperty = DependencyProperty.RegisterAttached(
            "Force",
            typeof(FrameworkElement),
            typeof(KeyboardFocus),
            new PropertyMetadata(ForceSetCallback));

        public static readonly DependencyProperty FocusWhenVisibleProperty = DependencyProperty.RegisterAttached(
            "FocusWhenVisible",
            typeof(FrameworkElement),
            typeof(KeyboardFocus),
            new PropertyMetadata(FocusWhenVisibleSetCallback));

        public static void SetOn(UIElement element, FrameworkElement value)
        {
            element.SetValue(OnProperty, value);
        }

        public static FrameworkElement GetOn(UIElement element)
        {
            return (FrameworkElement)element.GetValue(OnProperty);
        }

        /// <summary>
        /// The callback casts the host to FrameworkElement, so the host must be one.
        /// </summary>
        private static void OnSetCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var host = (FrameworkElement)dependencyObject;
            var target = GetOn(host);

            if (target == null)
            {
                return;
            }

            // GotFocus bubbles, so focus landing on the host or on any element inside it moves
            // keyboard focus to the target.
            host.GotFocus += (sender, args) =>
            {
                Keyboard.Focus(target);
            };
        }

        public static void SetForce(FrameworkElement element, FrameworkElement value)
        {
            element.SetValue(ForceProperty, value);
        }

        public static FrameworkElement GetForce(FrameworkElement element)
        {
            return element.GetValue(ForceProperty) as FrameworkElement;
        }

        private static void ForceSetCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var host = (FrameworkElement)dependencyObject;
            var target = GetForce(host);

            if (target == null)
            {
                return;
            }

            host.GotFocus += (sender, args) => { Keyboard.Focus(target); };

            // On Loaded the target is focused directly, so it starts with focus without the host
            // first having to receive it.
            host.Loaded += (sender, args) => target.Focus();
        }

        public static void SetFocusWhenVisible(DependencyObject element, FrameworkElement value)
        {
            element.SetValue(FocusWhenVisibleProperty, value);
        }

        public static FrameworkElement GetFocusWhenVisible(DependencyObject element)
        {
            return (FrameworkElement)element.GetValue(FocusWhenVisibleProperty);
        }

        private static void FocusWhenVisibleSetCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (FrameworkElement) d;
            var target = GetFocusWhenVisible(host);

            if (target == null)
            {
                return;
            }

            // Only the change to visible acts; becoming hidden does nothing. IsVisible also
            // depends on the host's parents being visible, so the target is focused when the host
            // actually appears.
            host.IsVisibleChanged += (sender, args) =>
            {
                if ((bool)args.NewValue)
                {
                    target.Focus();
                }
            };
        }
    }
}
