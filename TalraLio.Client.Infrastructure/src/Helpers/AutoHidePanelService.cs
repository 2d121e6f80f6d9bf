/*
 * Keeps a reference to a DockLayoutManager and changes how its hideable panels are docked or
 * shown. PinFirstPanel docks one auto-hidden panel from the requested side. UnpinAllPanels calls
 * the dock controller's Hide on every docked hideable panel. HideAllPanels and ShowAllPanels
 * switch panels between Visible and Collapsed, and SetVisibility decides which panels count as
 * being on the requested sides. LayoutManager must be set first: the unpin, hide and show methods
 * do nothing without it, and PinFirstPanel does not check it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Interfaces;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Layout.Core;

namespace TalraLio.Client.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public partial class AutoHidePanelService : ServiceBase, IAutoHidePanelService
    {
        /// <summary>
        /// Dependency property with a null default, so the layout manager can be supplied by
        /// binding rather than in code.
        /// </summary>
        public static readonly DependencyProperty LayoutManagerProperty =
            DependencyProperty.Register("LayoutManager", typeof (DockLayoutManager), typeof (AutoHidePanelService),
                                        new PropertyMetadata(null));

        public DockLayoutManager LayoutManager
        {
            get { return (DockLayoutManager) GetValue(LayoutManagerProperty); }
            set { SetValue(LayoutManagerProperty, value); }
        }

        public void PinFirstPanel(Dock side)
        {
            // Only panels that are auto-hidden and allow hiding are candidates. The first one in
            // GetItems order whose parent is an AutoHideGroup docked on the given side wins. For
            // example, with side Dock.Right and auto-hidden panels on the left and on the right,
            // only the right-hand panel is docked.
            var firstPanel =
                LayoutManager.GetItems()
                    .Where(item => item.ItemType == LayoutItemType.Panel && item.IsAutoHidden && item.AllowHide)
                    .FirstOrDefault(x =>
                    {
                        var group = x.Parent as AutoHideGroup;
                        return group != null && group.DockType == side;
                    });

            // If no panel matches, the layout is left unchanged.
            if (firstPanel != null)
            {
                LayoutManager.DockController.Dock(firstPanel);
            }
        }

        public void UnpinAllPanels()
        {
            if (LayoutManager != null)
            {
                // Panels that are already auto-hidden, or that have AllowHide false, are skipped.
                var panelsToUnpin =
                    LayoutManager.GetItems()
                        .Where(item => item.ItemType == LayoutItemType.Panel && !item.IsAutoHidden && item.AllowHide);

                foreach (var panel in panelsToUnpin)
                {
                    LayoutManager.DockController.Hide(panel);
                }
            }
        }

        public void HideAllPanels(PanelSidesFlags panelSides)
        {
            if (LayoutManager != null)
            {
                // Only visible, hideable panels are candidates here. The side check happens in
                // SetVisibility, so a candidate may still be left unchanged.
                var panelsToHide = LayoutManager.GetItems().Where(item => item.ItemType == LayoutItemType.Panel &&
                                                                          item.AllowHide &&
                                                                          item.Visibility == Visibility.Visible);

                foreach (var panel in panelsToHide)
                {
                    SetVisibility(panelSides, panel, Visibility.Collapsed);
                }
            }
        }

        public void ShowAllPanels(PanelSidesFlags panelSides)
        {
            if (LayoutManager != null)
            {
                // Only Collapsed panels are shown again; a panel with Visibility.Hidden is not
                // touched.
                var panelsToShow = LayoutManager.GetItems().Where(item => item.ItemType == LayoutItemType.Panel &&
                                                                          item.AllowHide &&
                                                                          item.Visibility == Visibility.Collapsed);

                foreach (var panel in panelsToShow)
                {
                    SetVisibility(panelSides, panel, Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// A panel in an auto-hide group matches when the group's DockType has its flag set. Any
        /// other panel matches by its position in its parent. The first item counts as Left in a
        /// horizontal group or Top in a vertical one, and the last item counts as Right or Bottom.
        /// Middle items never change. For example, in a horizontal group of three panels with only
        /// the Right flag set, only the panel at index 2 changes.
        /// </summary>
        private static void SetVisibility(PanelSidesFlags panelSides, BaseLayoutItem panel, Visibility visibility)
        {
            var parentGroup = panel.Parent;
            var autoHideGroup = parentGroup as AutoHideGroup;
            if (autoHideGroup != null)
            {
                // this panel is considered an auto-hide panel
                if ((autoHideGroup.DockType == Dock.Left && panelSides.HasFlag(PanelSidesFlags.Left)) ||
                    (autoHideGroup.DockType == Dock.Right && panelSides.HasFlag(PanelSidesFlags.Right)) ||
                    (autoHideGroup.DockType == Dock.Top && panelSides.HasFlag(PanelSidesFlags.Top)) ||
                    (autoHideGroup.DockType == Dock.Bottom && panelSides.HasFlag(PanelSidesFlags.Bottom)))
                {
                    panel.Visibility = visibility;
                }
            }
            else
            {
                // A group holding a single panel gives index 0, so that panel can match only Left
                // or Top, never Right or Bottom.
                var index = parentGroup.Items.IndexOf(panel);
                if (index == 0)
                {
                    // this is the first panel in the group
                    if ((parentGroup.Orientation == Orientation.Horizontal && panelSides.HasFlag(PanelSidesFlags.Left)) ||
                        (parentGroup.Orientation == Orientation.Vertical && panelSides.HasFlag(PanelSidesFlags.Top)))
                    {
                        panel.Visibility = visibility;
                    }
                }
                else if (index == parentGroup.Items.Count - 1)
                {
                    // this is the last panel in the group
                    if ((parentGroup.Orientation == Orientation.Horizontal && panelSides.HasFlag(PanelSidesFlags.Right)) ||
                        (parentGroup.Orientation == Orientation.Vertical && panelSides.HasFlag(PanelSidesFlags.Bottom)))
                    {
                        panel.Visibility = visibility;
                    }
                }
            }
        }
    }
}
