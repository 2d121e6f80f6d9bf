/*
 * Two attached properties that take over the Tab key on a Control. TabDirection moves focus from
 * the focused element in a chosen direction, and TargetTabControl sends focus to a fixed element.
 * Each change callback adds a KeyDown handler on the host that marks Tab handled. Hosts that are
 * not Controls are ignored.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public static class TabbingBehaviour
    {
        public static readonly DependencyProperty TabDirectionProperty = DependencyProperty.RegisterAttached(
            "TabDirection",
            typeof(FocusNavigationDirection),
            typeof(TabbingBehaviour),
            new PropertyMetadata(FocusNavigationDirection.Next, TabDirectionPropertyChangedCallback));

        public static readonly DependencyProperty TargetTabControlProperty = DependencyProperty.RegisterAttached(
           "TargetTabControl",
           typeof(FrameworkElement),
           typeof(TabbingBehaviour),
           new PropertyMetadata(null, TargetTabControlChangedCallback));

        /// <summary>
        /// The callback runs only when the effective value changes, so setting Next (the default)
        /// adds no handler.
        /// </summary>
        private static void TabDirectionPropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var dependencyElement = dependencyObject as Control;

            if (dependencyElement != null)
            {
                var direction = GetTabDirection(dependencyObject);
                // The direction is read once here and kept in the TraversalRequest that the
                // handler reuses.
                var traversalRequest = new TraversalRequest(direction);

                dependencyElement.KeyDown += (sender, e) =>
                {
                    // Modifiers are not checked, so Shift+Tab also moves in the chosen direction.
                    if (e.Key == Key.Tab)
                    {
                        // Focus moves from whichever element has keyboard focus. This may be a
                        // child of the host, since KeyDown bubbles up to it.
                        var element = (Keyboard.FocusedElement as UIElement);
                        if (element != null)
                        {
                            element.MoveFocus(traversalRequest);
                        }
                        // Tab is marked handled even when nothing is focused, so default
                        // navigation never runs from this host.
                        e.Handled = true;
                    }
                };
            }
        }

        public static void SetTabDirection(DependencyObject element, FocusNavigationDirection value)
        {
            element.SetValue(TabDirectionProperty, value);
        }

        public static FocusNavigationDirection GetTabDirection(DependencyObject element)
        {
            return (FocusNavigationDirection)element.GetValue(TabDirectionProperty);
        }

        public static void SetTargetTabControl(DependencyObject element, FrameworkElement value)
        {
            element.SetValue(TargetTabControlProperty, value);
        }

        public static FrameworkElement GetTargetTabControl(DependencyObject element)
        {
            return (FrameworkElement)element.GetValue(TargetTabControlProperty);
        }

        private static void TargetTabControlChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var dependencyElement = dependencyObject as Control;

            if (dependencyElement != null)
            {
                // The target is read when the property is set. Shift+Tab also goes to it, because
                // modifiers are not checked.
                var target = GetTargetTabControl(dependencyObject);

                // e.Handled is set, so the default tab navigation does not move focus past the target.
                dependencyElement.KeyDown += (sender, e) =>
                {
                    if (e.Key == Key.Tab)
                    {
                        Keyboard.Focus(target);
                        e.Handled = true;
                    }
                };
            }
        }
    }
}
