using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Extensions
{
    public static class FrameWorkElementExtension
    {
        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <param name="visual">The item whose descendants are searched.</param>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <returns>The first descendant that matches the submitted type parameter. 
        /// If not matching item can be found, 
        /// null is being returned.</returns>
        public static T FindVisualChild<T>(this Visual visual) where T : Visual
        {
            // A depth-first search that checks all of a child's descendants before its next
            // sibling, so the result is the first match in that order, not the nearest.
            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(visual); index++)
            {
                // Non-Visual children, such as 3D elements, are skipped along with their subtrees.
                if (!(VisualTreeHelper.GetChild(visual, index) is Visual child))
                    continue;

                if (child is T result)
                    return result;

                if (FindVisualChild<T>(child) is T descendent)
                    return descendent;
            }

            return default(T);
        }


        /// <summary>
        /// Finds a Children of a given item in the visual tree. 
        /// </summary>
        /// <param name="visual">The item whose direct children are searched.</param>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <returns>All direct children that match the submitted type parameter. 
        /// If not matching item can be found, 
        /// an empty list is being returned.</returns>
        public static List<T> FindVisualChilds<T>(this Visual visual) where T : Visual
        {
            var result = new List<T>();

            // Only direct children are checked; this method does not recurse.
            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(visual); index++)
            {
                if (!(VisualTreeHelper.GetChild(visual, index) is Visual child))
                {
                    continue;
                }

                if (child is T castedResult)
                {
                    result.Add(castedResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <param name="parent">A direct parent of the queried item.</param>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="childName">x:Name or Name of child. </param>
        /// <returns>The first child item that matches the submitted type parameter. 
        /// If not matching item can be found, 
        /// null is being returned.</returns>
        public static T FindVisualChild<T>(this DependencyObject parent, string childName)
           where T : DependencyObject
        {
            T foundChild = null;

            // A null parent gives null; children that are not T are searched below, but a match of
            // type T with the wrong name is not descended into.
            if (parent == null) return null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (!(child is T))
                {
                    foundChild = FindVisualChild<T>(child, childName);
                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    if (child is FrameworkElement frameworkElement && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
