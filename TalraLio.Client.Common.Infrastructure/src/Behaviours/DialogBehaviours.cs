/*
 * Attached bool Visible that shows or hides the window holding the element it is set on. The
 * change callback finds the enclosing Window and calls Show for true and Hide for false.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Windows;

    public class DialogBehaviours
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached(
            "Visible",
            typeof(bool),
            typeof(DialogBehaviours),
            new PropertyMetadata(false, new PropertyChangedCallback(OnVisibleChanged)));

        public static void SetVisible(DependencyObject element, bool value)
        {
            element.SetValue(VisibleProperty, value);
        }

        public static bool GetVisible(DependencyObject element)
        {
            return (bool) element.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var window = Window.GetWindow(dependencyObject);
            // Window.GetWindow gives null when the element is not inside a window yet, and then
            // the change is ignored. The callback only runs when the value changes, so setting
            // false (the default) on a fresh element does nothing.
            if (window != null)
            {
                if ((bool)args.NewValue)
                {
                    window.Show();
                }
                else
                {
                    window.Hide();
                }
            }
        }
    }
}
