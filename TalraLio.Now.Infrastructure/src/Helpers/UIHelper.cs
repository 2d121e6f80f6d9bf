/*
 * Hit-test helpers for an ItemsControl. One maps a point to the item container under it; the other
 * tells whether a point lies in an element's upper half.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TalraLio.Now.Infrastructure.Helpers
{
    internal static class UIHelper
    {
        internal static UIElement GetUIElement(ItemsControl container, Point position)
        {
            if (container.InputHitTest(position) is UIElement element)
            {
                // Climbs visual parents until the generator recognises one as an item container; a
                // missed hit, a non-UIElement parent or the tree root yields null.
                while (element != null)
                {
                    if (container.ItemContainerGenerator.ItemFromContainer(element) != DependencyProperty.UnsetValue)
                    {
                        return element;
                    }
                    element = VisualTreeHelper.GetParent(element) as UIElement;
                }
            }

            return null;
        }

        internal static bool IsPositionAboveElement(UIElement i, Point relativePosition)
        {
            // Example: with ActualHeight 40, Y 19.9 gives true and Y 20 gives false. An element
            // that is not a FrameworkElement makes the cast throw.
            if (relativePosition.Y < ((FrameworkElement)i).ActualHeight / 2)
            {
                return true;
            }

            return false;
        }
    }
}
