using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// An element's Panel.ZIndex read and set as its own members.
    /// </summary>
    public static class UIElementExtensions
    {
        public static int GetZIndex(this UIElement element)
        {
            return Panel.GetZIndex(element);
        }

        public static void SetZIndex(this UIElement element, int zIndex)
        {
            Panel.SetZIndex(element, zIndex);
        }
    }
}
