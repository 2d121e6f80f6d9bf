using System.Linq;
using DevExpress.Xpf.Layout.Core;

namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    /// Pins and unpins one panel, found by its name among the layout manager's items (the panel id
    /// that RecorderViewViewModel passes from the pin/unpin event).
    /// </summary>
    public partial class AutoHidePanelService
    {
        /// <summary>
        /// Docks the named panel when it is auto-hidden; an unknown id does nothing.
        /// </summary>
        public void PinPanel(string panelId)
        {
            if (LayoutManager != null)
            {
                var panel = LayoutManager.GetItems()
                    .FirstOrDefault(item => item.ItemType == LayoutItemType.Panel && item.Name == panelId && item.IsAutoHidden);

                if (panel != null)
                {
                    LayoutManager.DockController.Dock(panel);
                }
            }
        }

        /// <summary>
        /// Moves the named, hideable panel into auto-hide when it is docked; an unknown id does nothing.
        /// </summary>
        public void UnpinPanel(string panelId)
        {
            if (LayoutManager != null)
            {
                var panel = LayoutManager.GetItems()
                    .FirstOrDefault(item => item.ItemType == LayoutItemType.Panel && item.Name == panelId && !item.IsAutoHidden && item.AllowHide);

                if (panel != null)
                {
                    LayoutManager.DockController.Hide(panel);
                }
            }
        }
    }
}
