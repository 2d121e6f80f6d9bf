using System.Windows;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Helper class for visual tree actions such as finding children.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// Finds the visual parent of a control.
        /// </summary>
        /// <typeparam name="T">Type of visual to search for.</typeparam>
        /// <param name="childObject">Visual object on which parent need to find it.</param>
        /// <returns>Found visual parent.</returns>
        public static T GetVisualParent<T>(this object childObject) where T : Visual
        {
            // A non-DependencyObject argument becomes null here, so the method then returns null
            // rather than throwing.
            DependencyObject child = childObject as DependencyObject;

            // The walk starts at the object itself, so a match for T can be the argument, not only
            // an ancestor.
            while ((child != null) && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }
    }
}
