/*
 * Attached properties that link a bound focus state to WPF keyboard focus. EnableFocusChanged
 * hooks GotKeyboardFocus and LostKeyboardFocus so IsFocused tracks the element, and setting
 * IsFocused to true moves focus to the element. FocusResponder instead calls ApplyFocus when a
 * popup opens or an element becomes visible. The Do methods perform matching get, set and focus
 * steps on wrapper interfaces instead of WPF types.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Common.UI.Wrappers;

namespace TalraLio.Client.Common.UI.Extensions
{
    public class FocusExtension : DependencyObject
    {
        /// <summary>
        /// Defaults to false. Each change adds or removes the pair of keyboard focus handlers on
        /// the element.
        /// </summary>
        public static readonly DependencyProperty EnableFocusChangedProperty =
           DependencyProperty.RegisterAttached("EnableFocusChanged", typeof(bool), typeof(FocusExtension),
                                               new UIPropertyMetadata(false,
                                                                      OnEnableFocusedPropertyChanged));

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                                                new UIPropertyMetadata(false,
                                                                       IsFocusedPropertyChanged));

        public static bool GetEnableFocusChanged(DependencyObject dpo)
        {
            return (bool) dpo.GetValue(EnableFocusChangedProperty);
        }

        public static void SetEnableFocusChanged(DependencyObject dpo, bool value)
        {
            dpo.SetValue(EnableFocusChangedProperty, value);
        }

        public static void OnEnableFocusedPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var element = dpo as FrameworkElement;
            if ((bool)e.NewValue)
            {
                element.GotKeyboardFocus += ElementOnGotFocus;
                element.LostKeyboardFocus += ElementOnLostFocus;
                return;
            }
            // Removing a handler that was never added has no effect, so turning the flag off is
            // harmless even if it was never on.
            element.GotKeyboardFocus -= ElementOnGotFocus;
            element.LostKeyboardFocus -= ElementOnLostFocus;
        }

        /// <summary>
        /// Writes the element's actual focus back into IsFocused, so whatever the property is bound
        /// to sees focus being lost.
        /// </summary>
        private static void ElementOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            (sender as FrameworkElement).SetValue(IsFocusedProperty, false);
        }

        private static void ElementOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            (sender as FrameworkElement).SetValue(IsFocusedProperty, true);
        }

        private static void IsFocusedPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var element = dpo as FrameworkElement;
            // Only a change to true on an element that is not already focused acts; a change to
            // false never moves focus.
            if ((bool)e.NewValue && !element.IsFocused)
            {
                // The handlers are detached around Focus() so the focus events it raises do not
                // write IsFocused back while that value is still changing. They are attached again
                // afterwards.
                element.GotKeyboardFocus -= ElementOnGotFocus;
                element.LostKeyboardFocus -= ElementOnLostFocus;
                element.Focus();
                element.GotKeyboardFocus += ElementOnGotFocus;
                element.LostKeyboardFocus += ElementOnLostFocus;
            }
        }

        public static bool GetIsFocused(DependencyObject dpo)
        {
            // Wraps the object and delegates to DoGetIsFocused, which reads the value through
            // IDependencyObject; SetIsFocused does the same for writes.
            return DoGetIsFocused(new DependencyObjectWrapper(dpo));
        }

        public static void SetIsFocused(DependencyObject dpo, bool value)
        {
            DoSetIsFocused(new DependencyObjectWrapper(dpo),value);
        }

        public static readonly DependencyProperty FocusResponderProperty =
            DependencyProperty.RegisterAttached(
                "FocusResponder",
                typeof(IFocusResponder),
                typeof(FocusExtension),
                new UIPropertyMetadata(null, OnFocusResponderPropertyChanged));

        private static void OnFocusResponderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-responder value does nothing. Each other assignment adds a new
            // subscription, and none is removed here.
            var focusResponder = e.NewValue as IFocusResponder;
            if (focusResponder == null)
            {
                return;
            }

            // Popup is a FrameworkElement, so the return keeps a popup from also getting the
            // visibility subscription below; popups respond on Opened instead.
            if (d is Popup popup)
            {
                popup.Opened += (o, ag) => focusResponder.ApplyFocus();
                return;
            }

            if (d is FrameworkElement frameworkElement)
            {
                frameworkElement.IsVisibleChanged += (sender, args) =>
                {
                    // Only becoming visible calls ApplyFocus; hiding does nothing.
                    if ((bool) args.NewValue)
                    {
                        focusResponder.ApplyFocus();
                    }
                };
            }
            
        }

        public static void SetFocusResponder(DependencyObject element, IFocusResponder value)
        {
            element.SetValue(FocusResponderProperty, value);
        }

        public static IFocusResponder GetFocusResponder(DependencyObject element)
        {
            return (IFocusResponder)element.GetValue(FocusResponderProperty);
        }

        public static bool DoGetIsFocused(IDependencyObject obj)
        {
            return (bool) obj.GetValue(IsFocusedProperty);
        }

        public static void DoSetIsFocused(IDependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty,value);
        }

        /// <summary>
        /// Interface form of the change callback: true focuses the element directly, without the
        /// IsFocused check and handler detaching that IsFocusedPropertyChanged does. The registered
        /// metadata calls IsFocusedPropertyChanged, not this method.
        /// </summary>
        public static void DoOnIsFocusedPropertyChanged(IUIElement element, IDependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue)
            {
                element.Focus();
            }
        }
    }
}
