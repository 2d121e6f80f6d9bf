using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class VisualTreeChildFinder
    {
        /// <summary>
        /// Depth-first search for the first descendant of type T. Given a name, only a
        /// FrameworkElement with that name matches. Returns null if nothing matches.
        /// </summary>
        public static T FindChildControlByName<T>(this DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is valid. 
            if (parent == null)
                return null;

            T foundChild = null;
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                var childType = child as T;
                // Only children that are not T are searched deeper. A T with the wrong name is
                // skipped along with its whole subtree.
                if (childType == null)
                {
                    foundChild = FindChildControlByName<T>(child, childName);

                    if (foundChild != null) 
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Walks upward and returns the nearest ancestor of type T, not the child itself. Returns
        /// null at the root.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            // get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we’ve reached the end of the tree
            if (parentObject == null) return null;

            // check if the parent matches the type we’re looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }

            // use recursion to proceed with next level
            return FindVisualParent<T>(parentObject);
        }
    }
}
