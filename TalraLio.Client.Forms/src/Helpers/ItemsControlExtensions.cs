using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace TalraLio.Client.Forms.Helpers
{
    /// <summary>
    /// Finds what lies under a drop position in the form designer: the item container (exactly, or
    /// the nearest one along an axis) and the group it belongs to. Positions are relative to the
    /// items control.
    /// </summary>
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// The item container directly under the position, or null.
        /// </summary>
        public static UIElement GetItemContainerAt(this ItemsControl itemsControl, Point position)
        {
            var hit = itemsControl.InputHitTest(position) as DependencyObject;
            if (hit == null)
            {
                return null;
            }

            return ItemsControl.ContainerFromElement(itemsControl, hit) as UIElement;
        }

        /// <summary>
        /// The item container whose extent along the given axis holds the position; when none does,
        /// the container nearest to it on that axis. Null when there are no realised containers.
        /// </summary>
        public static UIElement GetItemContainerAt(this ItemsControl itemsControl, Point position, Orientation searchDirection)
        {
            UIElement nearest = null;
            var nearestDistance = double.MaxValue;

            for (var index = 0; index < itemsControl.Items.Count; index++)
            {
                var container = itemsControl.ItemContainerGenerator.ContainerFromIndex(index) as UIElement;
                if (container == null || !container.IsVisible)
                {
                    continue;
                }

                var topLeft = container.TranslatePoint(new Point(), itemsControl);
                var start = searchDirection == Orientation.Vertical ? topLeft.Y : topLeft.X;
                var length = searchDirection == Orientation.Vertical ? container.RenderSize.Height : container.RenderSize.Width;
                var value = searchDirection == Orientation.Vertical ? position.Y : position.X;

                if (value >= start && value <= start + length)
                {
                    return container;
                }

                var distance = value < start ? start - value : value - (start + length);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = container;
                }
            }

            return nearest;
        }

        /// <summary>
        /// The collection group (of a grouped items control) under the position, or null.
        /// </summary>
        public static CollectionViewGroup FindGroup(this ItemsControl itemsControl, Point position)
        {
            if (itemsControl.Items.Groups == null || itemsControl.Items.Groups.Count == 0)
            {
                return null;
            }

            var element = itemsControl.InputHitTest(position) as DependencyObject;
            while (element != null && !ReferenceEquals(element, itemsControl))
            {
                if (element is GroupItem groupItem)
                {
                    return groupItem.DataContext as CollectionViewGroup;
                }

                element = VisualTreeHelper.GetParent(element);
            }

            return null;
        }

        /// <summary>
        /// The first visual descendant of type T (depth first), or null.
        /// </summary>
        public static T GetVisualDescendent<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }

            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(element); index++)
            {
                var child = VisualTreeHelper.GetChild(element, index);
                if (child is T found)
                {
                    return found;
                }

                var descendant = child.GetVisualDescendent<T>();
                if (descendant != null)
                {
                    return descendant;
                }
            }

            return null;
        }
    }
}
