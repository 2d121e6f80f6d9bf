// Stand-in for DevExpress 19.2 docking (DevExpress.Xpf.Docking, DevExpress.Xpf.Docking.Base, DockType of
// DevExpress.Xpf.Layout.Core): plain WPF layout panels; the dock controller moves panels between the layout and the
// auto-hide groups and raises the docking events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Layout.Core
{
    public enum DockType { None, Left, Right, Top, Bottom, Fill }
}

namespace DevExpress.Xpf.Docking
{
    public enum DockItemState { Undefined, Docked, Floating, AutoHidden, Hidden, Closed }

    public enum DockOperation { Dock, Float, Hide, Close, Restore, Move, Resizing }

    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty AllowHideProperty = DependencyProperty.Register(
            "AllowHide", typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(object), typeof(BaseLayoutItem), new PropertyMetadata(null));
        /// <summary>
        /// The width is only stored, since the stacked host ignores it; DevExpress sizes the item
        /// within its group by this width.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public abstract LayoutItemType ItemType { get; }

        public new LayoutGroup Parent { get; internal set; }

        public bool AllowHide { get => (bool)GetValue(AllowHideProperty); set => SetValue(AllowHideProperty, value); }
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }

        public bool IsAutoHidden => Parent is AutoHideGroup;
        public bool IsHidden { get; internal set; }

        /// <summary>
        /// Floating and Closed never come out here because the stub has no floating windows or
        /// closed items; DevExpress reports those states as well.
        /// </summary>
        public DockItemState DockItemState =>
            IsHidden ? DockItemState.Hidden : IsAutoHidden ? DockItemState.AutoHidden : Parent != null ? DockItemState.Docked : DockItemState.Undefined;
    }

    public class LayoutPanel : BaseLayoutItem
    {
        public override LayoutItemType ItemType => LayoutItemType.Panel;
    }

    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(LayoutGroup), new PropertyMetadata(Orientation.Horizontal, (d, e) => ((LayoutGroup)d).UpdatePanel()));

        private readonly ItemsControl _host = new ItemsControl();

        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (BaseLayoutItem item in e.OldItems) if (item.Parent == this) item.Parent = null;
                if (e.NewItems != null) foreach (BaseLayoutItem item in e.NewItems) item.Parent = this;
                // The host's own items (not its ItemsSource): each item is in the logical tree under its group, as
                // DevExpress keeps it, so a region in a panel is created (and its views made) before the window is shown.
                _host.Items.Clear();
                foreach (var item in Items) _host.Items.Add(item);
                LayoutChanged?.Invoke(this, EventArgs.Empty);
            };
            UpdatePanel();
            Content = _host;
        }

        public override LayoutItemType ItemType => LayoutItemType.Group;
        public ObservableCollection<BaseLayoutItem> Items { get; }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        public event EventHandler LayoutChanged;

        private void UpdatePanel()
        {
            // This is a plain StackPanel with no splitters, so items keep their own size instead
            // of sharing the group's space as DevExpress groups do.
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation);
            _host.ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }

    public class AutoHideGroup : LayoutGroup
    {
        public static readonly DependencyProperty DockTypeProperty = DependencyProperty.Register(
            "DockType", typeof(Dock), typeof(AutoHideGroup), new PropertyMetadata(Dock.Left));

        public override LayoutItemType ItemType => LayoutItemType.AutoHideGroup;
        public Dock DockType { get => (Dock)GetValue(DockTypeProperty); set => SetValue(DockTypeProperty, value); }
    }

    public class DockItemExpandedEventArgs : EventArgs
    {
        public DockItemExpandedEventArgs(BaseLayoutItem item) { Item = item; }
        public BaseLayoutItem Item { get; }
    }

    public class ShowingDockHintsEventArgs : EventArgs
    {
        public bool HintsHidden { get; private set; }
        public void HideAll() => HintsHidden = true;
    }

    public class DockItemDockingEventArgs : CancelEventArgs
    {
        public DockItemDockingEventArgs(BaseLayoutItem item, DockType dockType, bool isHiding) { Item = item; DockType = dockType; IsHiding = isHiding; }
        public BaseLayoutItem Item { get; }
        public DockType DockType { get; }
        public bool IsHiding { get; }
    }

    public class DockOperationStartingEventArgs : CancelEventArgs
    {
        public DockOperationStartingEventArgs(BaseLayoutItem item, DockOperation operation) { Item = item; DockOperation = operation; }
        public BaseLayoutItem Item { get; }
        public DockOperation DockOperation { get; }
    }

    public class DockOperationCompletedEventArgs : EventArgs
    {
        public DockOperationCompletedEventArgs(BaseLayoutItem item, DockOperation operation) { Item = item; DockOperation = operation; }
        public BaseLayoutItem Item { get; }
        public DockOperation DockOperation { get; }
    }

    public interface IDockController
    {
        bool Dock(BaseLayoutItem item);
        bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type);
        bool Hide(BaseLayoutItem item);
        bool Hide(BaseLayoutItem item, AutoHideGroup target);
    }

    /// <summary>Lays out its LayoutRoot, with the auto-hide groups docked at their sides.</summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(
            "LayoutRoot", typeof(LayoutGroup), typeof(DockLayoutManager), new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).Arrange()));

        private readonly DockPanel _panel = new DockPanel();

        public DockLayoutManager()
        {
            AutoHideGroups = new ObservableCollection<AutoHideGroup>();
            AutoHideGroups.CollectionChanged += (s, e) => Arrange();
            DockController = new Controller(this);
            Content = _panel;
        }

        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }
        public ObservableCollection<AutoHideGroup> AutoHideGroups { get; }
        public IDockController DockController { get; }

        public event EventHandler<DockItemExpandedEventArgs> DockItemExpanded;
        public event EventHandler<ShowingDockHintsEventArgs> ShowingDockHints;
        public event EventHandler<DockItemDockingEventArgs> DockItemEndDocking;
        public event EventHandler<DockOperationStartingEventArgs> DockOperationStarting;
        public event EventHandler<DockOperationCompletedEventArgs> DockOperationCompleted;

        /// <summary>Every layout item: the root's tree and the auto-hide groups with their panels.</summary>
        public BaseLayoutItem[] GetItems()
        {
            var all = new List<BaseLayoutItem>();
            void Walk(BaseLayoutItem item)
            {
                all.Add(item);
                if (item is LayoutGroup g) foreach (var child in g.Items) Walk(child);
            }
            if (LayoutRoot != null) Walk(LayoutRoot);
            foreach (var group in AutoHideGroups) Walk(group);
            return all.ToArray();
        }

        /// <summary>Shows an auto-hidden panel's content, as when the user expands it.</summary>
        public void Expand(BaseLayoutItem item) => DockItemExpanded?.Invoke(this, new DockItemExpandedEventArgs(item));

        internal void RaiseShowingDockHints() => ShowingDockHints?.Invoke(this, new ShowingDockHintsEventArgs());

        private void Arrange()
        {
            _panel.Children.Clear();
            // Auto-hide groups are docked at full size on their side, not collapsed to edge tabs
            // that slide out as in DevExpress.
            foreach (var group in AutoHideGroups)
            {
                DockPanel.SetDock(group, group.DockType);
                _panel.Children.Add(group);
            }
            if (LayoutRoot != null) _panel.Children.Add(LayoutRoot);
        }

        private sealed class Controller : IDockController
        {
            private readonly DockLayoutManager _owner;
            public Controller(DockLayoutManager owner) { _owner = owner; }

            private bool Run(BaseLayoutItem item, DockOperation operation, Action move)
            {
                var starting = new DockOperationStartingEventArgs(item, operation);
                _owner.DockOperationStarting?.Invoke(_owner, starting);
                if (starting.Cancel) return false;
                move();
                _owner.DockOperationCompleted?.Invoke(_owner, new DockOperationCompletedEventArgs(item, operation));
                return true;
            }

            private static void Detach(BaseLayoutItem item) => item.Parent?.Items.Remove(item);

            public bool Dock(BaseLayoutItem item) =>
                Dock(item, _owner.LayoutRoot, DockType.Fill);

            public bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type)
            {
                // A target that is not a group only picks out its parent group; the item lands at
                // that group's start or end, not beside the target as DevExpress docks it.
                var group = target as LayoutGroup ?? target?.Parent ?? _owner.LayoutRoot;
                if (group == null) return false;
                return Run(item, DockOperation.Dock, () =>
                {
                    if (item is AutoHideGroup autoHide && !(group is AutoHideGroup))
                    {
                        foreach (var panel in autoHide.Items.ToArray()) { autoHide.Items.Remove(panel); Insert(group, panel, type); }
                        return;
                    }
                    Detach(item);
                    item.IsHidden = false;
                    Insert(group, item, type);
                });
            }

            private static void Insert(LayoutGroup group, BaseLayoutItem item, DockType type)
            {
                // Only Left and Top put the item first, and every other type, Fill and None
                // included, appends it, whatever the group's orientation; DevExpress splits the
                // layout on the given side.
                if (type == DockType.Left || type == DockType.Top) group.Items.Insert(0, item);
                else group.Items.Add(item);
            }

            public bool Hide(BaseLayoutItem item)
            {
                var target = _owner.AutoHideGroups.FirstOrDefault();
                if (target == null) return false;
                return Hide(item, target);
            }

            public bool Hide(BaseLayoutItem item, AutoHideGroup target)
            {
                var side = target.DockType == System.Windows.Controls.Dock.Left ? DockType.Left
                    : target.DockType == System.Windows.Controls.Dock.Right ? DockType.Right
                    : target.DockType == System.Windows.Controls.Dock.Top ? DockType.Top : DockType.Bottom;
                var ending = new DockItemDockingEventArgs(item, side, true);
                return Run(item, DockOperation.Hide, () =>
                {
                    Detach(item);
                    target.Items.Add(item);
                    _owner.DockItemEndDocking?.Invoke(_owner, ending);
                });
            }
        }
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public enum DockingStringId { CloseTab, MenuItemClose, MenuItemHide, MenuItemDockableMode, MenuItemFloatingMode, MenuItemAutoHideMode }

    public class DockingLocalizer : XtraLocalizer<DockingStringId> { }
}
