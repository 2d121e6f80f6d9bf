/*
 * Attached boolean property that, when switched to true on a ComboBox, subscribes to that box's
 * GotKeyboardFocus event so that giving the box keyboard focus opens its drop-down list.
 */
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Common.UI.Extensions
{
    public class ComboBoxExtensions
    {
        public static readonly DependencyProperty OpenOnFocusProperty =
            DependencyProperty.RegisterAttached("OpenOnFocus",
                typeof(bool),
                typeof(ComboBoxExtensions),
                new UIPropertyMetadata(false, OnOpenOnFocusPropertyChanged));

        private static void OnOpenOnFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true does anything; a later change back to false leaves any focus
            // handler added earlier in place.
            if ((bool)e.NewValue)
            {
                var comboBox = d as ComboBox;
                // Any element that isn't a ComboBox accepts the value but gets no behaviour from
                // it.
                if (comboBox != null)
                {
                    comboBox.GotKeyboardFocus += (sender, args) =>
                    {
                        comboBox.IsDropDownOpen = true;
                    };
                }
            }
        }
        public static void SetOpenOnFocus(DependencyObject element, bool value)
        {
            element.SetValue(OpenOnFocusProperty, value);
        }
        public static bool GetOpenOnFocus(DependencyObject element)
        {
            return (bool)element.GetValue(OpenOnFocusProperty);
        }
    }
}
