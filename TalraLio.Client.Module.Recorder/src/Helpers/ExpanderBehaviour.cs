/*
 * Lets XAML make an Expander open when the user tabs into it. Setting the attached property runs
 * AttachNavigation, which waits for the Expander's Loaded event and then hooks GotKeyboardFocus;
 * that handler expands the control only while Tab is held down.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class ExpanderBehaviour
    {
        /// <summary>
        /// Defaults to false. The change callback runs on any change of value, so setting it back
        /// to false after true still goes through AttachNavigation.
        /// </summary>
        public static DependencyProperty ExpandOnKeyboardFocusProperty = DependencyProperty.RegisterAttached(
            "ExpandOnKeyboardFocus", typeof(bool), typeof(ExpanderBehaviour),
            new FrameworkPropertyMetadata(false, AttachNavigation));

        public static bool GetExpandOnKeyboardFocus(FrameworkElement element)
        {
            return (bool)element.GetValue(ExpandOnKeyboardFocusProperty);
        }

        public static void SetExpandOnKeyboardFocus(UIElement element, bool value)
        {
            element.SetValue(ExpandOnKeyboardFocusProperty, value);
        }

        private static void AttachNavigation(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;

            if (element is Expander expander)
            {
                expander.Loaded += (sender, x) =>
                {
                    SubscribeTabNavigation(expander);
                };
            }
        }

        private static void SubscribeTabNavigation(Expander expander)
        {
            expander.GotKeyboardFocus += ExpanderGotKeyboardFocus;
        }

        private static void ExpanderGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Tab is checked at the moment focus arrives, so focus from a mouse click or from code
            // leaves the Expander as it is. GotKeyboardFocus also bubbles up from focused
            // children, so tabbing to a child inside the Expander opens it as well.
            if ((e.KeyboardDevice.GetKeyStates(Key.Tab) & KeyStates.Down) == KeyStates.Down)
            {
                var expander = (Expander)sender;

                if (!expander.IsExpanded)
                {
                    expander.IsExpanded = true;
                }
            }
        }
    }
}
