/*
 * Defines an attached boolean IsDraggingOver, default false, for any UIElement, with the static
 * getter and setter pair WPF needs to use it from XAML.
 */
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class DragDropHelper
    {
        public static readonly DependencyProperty IsDraggingOverProperty =
            DependencyProperty.RegisterAttached("IsDraggingOver",
                typeof(bool),
                typeof(DragDropHelper), new PropertyMetadata(false));

        public static void SetIsDraggingOver(UIElement element, bool value)
        {
            element.SetValue(IsDraggingOverProperty, value);
        }

        public static bool GetIsDraggingOver(UIElement element)
        {
            return (bool)element.GetValue(IsDraggingOverProperty);
        }
    }
}
