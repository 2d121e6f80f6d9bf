/*
 * Hosts the recorder's DevExpress docking layout and keeps its left, right and bottom auto-hide
 * groups in a controlled pinned or collapsed state. The constructor wires the DockManager events,
 * registers the view with the recorder context manager and stamps each mouse press with a fresh
 * Guid. When an auto-hidden group is asked to dock, DockManager_DockOperationStarting cancels the
 * default operation, docks the group itself with capped sizes and publishes a PanelToggledEvent.
 * DockManagerOnDockOperationCompleted publishes the matching closed event when a panel in such a
 * group is hidden. The isLocked flag is shared by the docking handlers so that docking or hiding
 * started from inside a handler is not intercepted a second time. A region context change resets
 * press tracking, recomputes panel widths and hands the new task to the view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.ViewModel;
using DevExpress.Mvvm.Native;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Layout.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using CommonServiceLocator;

namespace TalraLio.Client.Module.Recorder.View
{
    public partial class RecorderView : IRecorderView
    {
        /// <summary>
        /// Current recorder layout mode. The width rules in SetAttachmentsPanelMaxWidth,
        /// BottomGroup_OnLayoutChanged and the bottom-dock branch depend on ShowAll and
        /// ShowMiniPlayer.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode", typeof(RecorderContext),
            typeof(RecorderView), new PropertyMetadata(default(RecorderContext)));

        /// <summary>
        /// Set true when the left auto-hide group is pinned open by
        /// DockManager_DockOperationStarting, and false when a panel in it is hidden.
        /// </summary>
        public static readonly DependencyProperty LeftGroupOpenProperty = DependencyProperty.Register("LeftGroupOpen", typeof(bool),
            typeof(RecorderView), new PropertyMetadata(false));

        /// <summary>
        /// Set true when the right auto-hide group is pinned open, and false when a panel in it is
        /// hidden.
        /// </summary>
        public static readonly DependencyProperty RightGroupOpenProperty = DependencyProperty.Register("RightGroupOpen", typeof(bool),
            typeof(RecorderView), new PropertyMetadata(false));

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Width cap in device-independent pixels for the side groups' panels. It is also sent as
        /// WidthOrHeight in every left or right PanelToggledEvent.
        /// </summary>
        private const int HorizontalAutoHideGroupMaxWidth = 355;
        /// <summary>
        /// Height cap for the bottom auto-hide group and its items, also sent as WidthOrHeight for
        /// bottom toggles.
        /// </summary>
        private const int VerticalAutoHideGroupMaxHeight = 175;

        public RecorderContext LayoutMode
        {
            get { return (RecorderContext)GetValue(LayoutModeProperty); }
            set { SetValue(LayoutModeProperty, value); }
        }

        public bool LeftGroupOpen
        {
            get { return (bool)GetValue(LeftGroupOpenProperty); }
            set { SetValue(LeftGroupOpenProperty, value); }
        }

        public bool RightGroupOpen
        {
            get { return (bool)GetValue(RightGroupOpenProperty); }
            set { SetValue(RightGroupOpenProperty, value); }
        }

        /// <summary>
        /// Identifies the mouse press in progress. It gets a new Guid on mouse down and Guid.Empty
        /// on mouse up, so two events see the same non-empty value only within one press.
        /// </summary>
        private Guid _mouseButtonPressId;
        /// <summary>
        /// Press id captured when the bottom group was docked. It is compared with
        /// _mouseButtonPressId to cancel a hide raised during that same press.
        /// </summary>
        private Guid _lastPanelMouseButtonPressId;
        /// <summary>
        /// Re-entrancy guard: while true, the docking handlers let operations through instead of
        /// redirecting them, because they call DockController themselves.
        /// </summary>
        private bool isLocked = false;

        public RecorderView(IRecorderViewViewModel vm, IRecorderContextManager recorderContextManager,
            IEventAggregator eventAggregator)
        {
            // The localizer is installed before InitializeComponent, which builds the DockManager
            // and its groups from XAML.
            XtraLocalizer<DevExpress.Xpf.Docking.Base.DockingStringId>.Active = new TalraLioDockingLocalizer();
            InitializeComponent();

            DataContext = vm;
            _eventAggregator = eventAggregator;

            // Changes to this region's context, the task shown here, are routed to SetCurrentTask.
            RegionContext.GetObservableContext(this).PropertyChanged += SetCurrentTask;

            DockManager.DockItemExpanded += DockManagerOnDockItemExpanded;
            DockManager.ShowingDockHints += DockManagerOnShowingDockHints;
            DockManager.DockItemEndDocking += DockManagerOnDockItemEndDocking;
            DockManager.DockOperationStarting += DockManager_DockOperationStarting;
            DockManager.DockOperationCompleted += DockManagerOnDockOperationCompleted;
            DockManager.SizeChanged += DockManagerOnSizeChanged;

            recorderContextManager.Register(this);

            // handledEventsToo is true, so the press id is still updated when a child control
            // marks the mouse event handled.
            AddHandler(Mouse.MouseDownEvent, new RoutedEventHandler((s, e) => { _mouseButtonPressId = Guid.NewGuid(); }), true);
            AddHandler(Mouse.MouseUpEvent, new RoutedEventHandler((s, e) => { _mouseButtonPressId = Guid.Empty; }), true);
        }

        private void DockManagerOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // Panel widths are left uncapped in mini-player mode, matching the rule used for the
            // bottom group.
            if (LayoutMode != RecorderContext.ShowMiniPlayer)
            {
                SetAttachmentsPanelMaxWidth();
            }
        }

        private void DockManagerOnDockItemExpanded(object sender, DockItemExpandedEventArgs e)
        {
            // An expanded item is docked at once through DockController.
            DockManager.DockController.Dock(e.Item);
        }

        private void DockManagerOnShowingDockHints(object sender, ShowingDockHintsEventArgs e)
        {
            // Suppresses every dock hint, so no drop indicators appear while dragging.
            e.HideAll();
        }

        private void DockManager_DockOperationStarting(object sender, DockOperationStartingEventArgs e)
        {
            // The group is taken from the item itself or from its parent, so both a group and a
            // panel inside it are handled.
            AutoHideGroup autoHideGroup = null;

            if (e.Item is AutoHideGroup)
                autoHideGroup = (AutoHideGroup)e.Item;
            else if (e.Item.Parent is AutoHideGroup)
                autoHideGroup = (AutoHideGroup)e.Item.Parent;

            // Only Dock requests for auto-hide groups are rerouted. isLocked keeps this handler
            // from intercepting again if the DockController.Dock calls below raise this event.
            if (e.DockOperation == DockOperation.Dock && autoHideGroup != null && !isLocked)
            {
                isLocked = true;

                // The default dock is cancelled; the branches below dock the group to a fixed
                // target instead.
                e.Cancel = true;

                if (autoHideGroup.DockType == Dock.Right)
                {
                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = true,
                        Position = Dock.Right,
                        WidthOrHeight = HorizontalAutoHideGroupMaxWidth
                    });
                    // When the primary screen is at most DefaultWidthRecord + 710 wide, an
                    // auto-hidden panel under a horizontal parent in LayoutRoot is hidden first.
                    if (SystemParameters.PrimaryScreenWidth <= RecorderDefaults.DefaultWidthRecord + 710)
                        CollapseHorizontalAutoHideGroup();
                    // Every panel in the group is capped at 355 before the group is docked to the
                    // right of LayoutRoot.
                    autoHideGroup.Items.OfType<LayoutPanel>().ForEach(x => { x.MaxWidth = HorizontalAutoHideGroupMaxWidth; });
                    DockManager.DockController.Dock(autoHideGroup, DockManager.LayoutRoot, DockType.Right);
                    RightGroupOpen = true;
                }
                else if (autoHideGroup.DockType == Dock.Left)
                {
                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = true,
                        Position = Dock.Left,
                        WidthOrHeight = HorizontalAutoHideGroupMaxWidth
                    });
                    if (SystemParameters.PrimaryScreenWidth <= RecorderDefaults.DefaultWidthRecord + 710)
                        CollapseHorizontalAutoHideGroup();
                    autoHideGroup.Items.OfType<LayoutPanel>().ForEach(x => { x.MaxWidth = HorizontalAutoHideGroupMaxWidth; });
                    DockManager.DockController.Dock(autoHideGroup, DockManager.LayoutRoot, DockType.Left);
                    LeftGroupOpen = true;
                }
                else if (autoHideGroup.DockType == Dock.Bottom)
                {
                    // Records the press that opened the bottom group, so the Hide branch below can
                    // recognise a hide caused by that same press.
                    _lastPanelMouseButtonPressId = _mouseButtonPressId;

                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = true,
                        Position = Dock.Bottom,
                        WidthOrHeight = VerticalAutoHideGroupMaxHeight
                    });
                    autoHideGroup.Items.OfType<LayoutPanel>().ForEach(x =>
                    {
                        // Clears any earlier cap first; in mini-player mode the panel then stays
                        // uncapped.
                        x.ClearValue(LayoutPanel.MaxWidthProperty);

                        if (LayoutMode != RecorderContext.ShowMiniPlayer)
                        {
                            // ShowAll caps the panel at the content panel's desired width plus 58;
                            // other non-mini modes use the top bar's desired width. Example: a
                            // desired width of 900 in ShowAll gives MaxWidth 958.
                            x.MaxWidth = LayoutMode == RecorderContext.ShowAll
                                ? contentPanel.DesiredSize.Width + 58
                                : RecorderTopBarRegion.DesiredSize.Width;
                        }
                    });

                    // Unlike the side groups, which dock to LayoutRoot, the bottom group docks
                    // below RecorderMainLayoutGroup.
                    DockManager.DockController.Dock(autoHideGroup, RecorderMainLayoutGroup, DockType.Bottom);
                }

                // Cleared after docking so the next user dock request is intercepted again.
                isLocked = false;
            }
            else if (e.DockOperation == DockOperation.Hide)
            {
                // Finds the first visible, hideable panel whose parent is vertical. This is the
                // same kind of panel that SetAttachmentsPanelMaxWidth caps.
                var lastActiveLayoutPanel = DockManager.GetItems().Where(item =>
                        item.ItemType == LayoutItemType.Panel && item.AllowHide && !item.IsHidden)
                    .FirstOrDefault(x => x.Parent?.Orientation == Orientation.Vertical);

                // A hide of that panel is cancelled only when it happens during the press that
                // docked the bottom group; Guid.Empty means no press is recorded. Example: a mouse
                // down docks the bottom group, and a hide raised before mouse up is refused.
                if (lastActiveLayoutPanel == e.Item)
                {
                    e.Cancel = _lastPanelMouseButtonPressId != Guid.Empty &&
                               _lastPanelMouseButtonPressId == _mouseButtonPressId;
                }
            }
        }

        private void DockManagerOnDockOperationCompleted(object sender, DockOperationCompletedEventArgs e)
        {
            // Closure is reported only for panels hidden from inside an auto-hide group. It
            // publishes PinnedOpen false with the same size used when the group was opened.
            if (e.DockOperation == DockOperation.Hide && e.Item.Parent is AutoHideGroup)
            {
                if (((AutoHideGroup)e.Item.Parent).DockType == Dock.Left)
                {
                    LeftGroupOpen = false;

                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = false,
                        Position = Dock.Left,
                        WidthOrHeight = HorizontalAutoHideGroupMaxWidth
                    });

                    // Restore focus to the first focusable child of this View
                    SetFocusedElement();
                }
                else if (((AutoHideGroup)e.Item.Parent).DockType == Dock.Right)
                {
                    RightGroupOpen = false;

                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = false,
                        Position = Dock.Right,
                        WidthOrHeight = HorizontalAutoHideGroupMaxWidth
                    });
                }
                else if (((AutoHideGroup)e.Item.Parent).DockType == Dock.Bottom)
                {
                    _eventAggregator.GetEvent<PanelToggledEvent>().Publish(new PanelToggledEventArgs
                    {
                        PinnedOpen = false,
                        Position = Dock.Bottom,
                        WidthOrHeight = VerticalAutoHideGroupMaxHeight
                    });
                }
            }
        }

        private void SetFocusedElement()
        {
            // Acts only when nothing has keyboard focus, so focus held elsewhere is never taken
            // away.
            if (Keyboard.FocusedElement == null)
            {
                // Picks the first visible, focusable Control in the order GetVisualDescendents
                // returns.
                var firstDescendant = this.GetVisualDescendents<Control>().FirstOrDefault(x => x.Focusable && x.Visibility == Visibility.Visible);
                firstDescendant?.Focus();
            }
        }

        private void DockManagerOnDockItemEndDocking(object sender, DockItemDockingEventArgs e)
        {
            // When an item is hidden toward a side, the default hide is cancelled and the item is
            // hidden into that side's named group: leftGroup, rightGroup or
            // RecorderBottomTabGroup. isLocked stops the nested Hide from being redirected again.
            if (!isLocked && e.IsHiding && e.DockType == DockType.Left)
            {
                isLocked = true;
                e.Cancel = true;
                DockManager.DockController.Hide(e.Item, leftGroup);
                isLocked = false;
            }
            if (!isLocked && e.IsHiding && e.DockType == DockType.Right)
            {
                isLocked = true;
                e.Cancel = true;
                DockManager.DockController.Hide(e.Item, rightGroup);
                isLocked = false;
            }
            if (!isLocked && e.IsHiding && e.DockType == DockType.Bottom)
            {
                isLocked = true;
                e.Cancel = true;
                DockManager.DockController.Hide(e.Item, RecorderBottomTabGroup);
                isLocked = false;
            }
        }

        private void SetCurrentTask(object sender, PropertyChangedEventArgs e)
        {
            // A new task starts with no recorded press, so a press id from the previous task
            // cannot cancel a hide.
            _lastPanelMouseButtonPressId = Guid.Empty;

            // Widths are recomputed without the mini-player check that DockManagerOnSizeChanged
            // applies. The region value is then passed to the view model as an ITaskViewModel, or
            // null if it is another type.
            SetAttachmentsPanelMaxWidth();

            ((IRecorderViewViewModel)DataContext).CurrentTask = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
        }

        /// <summary>
        /// Caps the sending auto-hide group and each of its items at 355 on every layout change.
        /// </summary>
        private void Group_OnLayoutChanged(object sender, EventArgs e)
        {
            var panel = (AutoHideGroup)sender;

            for (var i = 0; i < panel.Items.Count; i++)
            {
                panel.Items.ElementAt(i).MaxWidth = HorizontalAutoHideGroupMaxWidth;
            }

            panel.MaxWidth = HorizontalAutoHideGroupMaxWidth;
        }

        /// <summary>
        /// Caps the bottom group and its items at a height of 175. Item widths follow the content
        /// panel's ActualWidth, not the DesiredSize + 58 used elsewhere, and mini-player mode
        /// clears the width cap.
        /// </summary>
        private void BottomGroup_OnLayoutChanged(object sender, EventArgs e)
        {
            var panel = (AutoHideGroup)sender;

            foreach (var item in panel.Items)
            {
                item.MaxHeight = VerticalAutoHideGroupMaxHeight;

                if (LayoutMode == RecorderContext.ShowMiniPlayer)
                {
                    item.ClearValue(LayoutPanel.MaxWidthProperty);
                }
                else
                {
                    item.MaxWidth = contentPanel.ActualWidth;
                }
            }

            panel.MaxHeight = VerticalAutoHideGroupMaxHeight;
        }
      
        /// <summary>
        /// Caps the width of each visible, hideable panel that is the last item of a vertical
        /// parent, using the same ShowAll rule as the bottom dock. It does not check for
        /// mini-player mode; callers decide that.
        /// </summary>
        public void SetAttachmentsPanelMaxWidth()
        {
            var lastActiveLayoutPanel = DockManager.GetItems().Where(item =>
                item.ItemType == LayoutItemType.Panel && item.AllowHide && !item.IsHidden);

            foreach (var layoutPanel in lastActiveLayoutPanel)
            {
                var parent = layoutPanel.Parent;

                // Example: in a vertical group with items A, B and C, only C is capped, because
                // its index 2 equals Count - 1.
                if (parent.Items.IndexOf(layoutPanel) == parent.Items.Count - 1 && parent.Orientation == Orientation.Vertical)
                {
                    layoutPanel.MaxWidth = LayoutMode == RecorderContext.ShowAll
                                        ? contentPanel.DesiredSize.Width + 58
                                        : RecorderTopBarRegion.DesiredSize.Width;
                }
            }
        }

        /// <summary>
        /// Hides the first LayoutPanel directly under LayoutRoot whose parent is horizontal, but
        /// only while it is auto-hidden; otherwise nothing changes.
        /// </summary>
        public void CollapseHorizontalAutoHideGroup()
        {
            var horizontalSibling = DockManager.LayoutRoot.Items.OfType<LayoutPanel>().FirstOrDefault(x => x.Parent?.Orientation == Orientation.Horizontal);

            if (horizontalSibling != null && horizontalSibling.DockItemState == DockItemState.AutoHidden)
            {
                DockManager.DockController.Hide(horizontalSibling);
            }
        }
    }
}
