// Stand-in for DevExpress 19.2 grid drag and drop (DevExpress.Xpf.Grid.DragDrop): behaviours that start a WPF
// drag of the selected rows and hand drops over to the drag-drop manager attached to the target element (the managers
// stand in DevExpress.Xpf.Grid, their event types in DevExpress.Xpf.Grid.DragDrop).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.DragDrop
{
    /// <summary>
    /// Attaching a manager behaviour to an element lets the element accept drops and watches its
    /// left mouse button. A press that the manager allows records the press position. A later move
    /// past the system minimum drag distance gets the rows to drag and, if there are any, starts a
    /// WPF drag whose data carries the source manager itself. Drag-over and drop on an element that
    /// has such a behaviour read that source manager back from the drag data and pass it to the
    /// target's virtual hooks, which do nothing in the base class. The factory's targets instead
    /// look managers up through the attached DragDropManager property. The grid manager drags the
    /// rows at the grid's selected row handles.
    /// </summary>
    public enum DropTargetType { None, DataArea, InsertRowsBefore, InsertRowsAfter, InsertRowsIntoNode }

    public class StartDragEventArgs : RoutedEventArgs
    {
        public bool CanStartDrag { get; set; } = true;
        public IList DraggingRows { get; set; }
    }
}

namespace DevExpress.Xpf.Grid
{
    using DevExpress.Xpf.Grid.DragDrop;

    public class DragDropViewInfo
    {
        public IList DraggingRows { get; internal set; }
        public DropTargetType DropTargetType { get; internal set; }
    }

    public class DataViewDragDropManager
    {
        public DataViewDragDropManager(DragDropManagerBase owner) { Owner = owner; }
        public DragDropManagerBase Owner { get; }
    }

    public abstract class DragDropManagerBase : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DragDropManagerProperty = DependencyProperty.RegisterAttached(
            "DragDropManager", typeof(DragDropManagerBase), typeof(DragDropManagerBase), new PropertyMetadata(null));

        private Point? _pressedAt;

        public DragDropViewInfo ViewInfo { get; } = new DragDropViewInfo();

        public static void SetDragDropManager(UIElement element, DragDropManagerBase value) => element.SetValue(DragDropManagerProperty, value);
        public static DragDropManagerBase GetDragDropManager(UIElement element) => (DragDropManagerBase)element.GetValue(DragDropManagerProperty);

        public void SetDropTargetType(DropTargetType type) => ViewInfo.DropTargetType = type;

        protected abstract IList ItemsSource { get; }
        protected abstract IList CalcDraggingRows(IndependentMouseEventArgs e);
        protected abstract StartDragEventArgs RaiseStartDragEvent(IndependentMouseEventArgs e);
        protected virtual bool CanStartDrag(MouseButtonEventArgs e) => true;

        protected virtual void OnDrop(DragDropManagerBase sourceManager, UIElement source, Point pt) { }
        public virtual void OnDragOver(DragDropManagerBase sourceManager, UIElement source, Point pt) { }
        protected virtual void OnDragLeave() { }

        protected override void OnAttached()
        {
            base.OnAttached();
            var element = AssociatedObject;
            element.AllowDrop = true;
            element.PreviewMouseLeftButtonDown += (s, e) => _pressedAt = CanStartDrag(e) ? e.GetPosition(element) : (Point?)null;
            element.PreviewMouseLeftButtonUp += (s, e) => _pressedAt = null;
            element.PreviewMouseMove += (s, e) => StartDragIfMoved(element, e);
            element.DragOver += (s, e) => { if (e.Data.GetData(typeof(DragDropManagerBase)) is DragDropManagerBase from) OnDragOver(from, element, e.GetPosition(element)); };
            element.DragLeave += (s, e) => OnDragLeave();
            element.Drop += (s, e) => { if (e.Data.GetData(typeof(DragDropManagerBase)) is DragDropManagerBase from) OnDrop(from, from.AssociatedElement, e.GetPosition(element)); };
        }

        internal FrameworkElement AssociatedElement => AssociatedObject;

        private void StartDragIfMoved(FrameworkElement element, MouseEventArgs e)
        {
            if (_pressedAt == null || e.LeftButton != MouseButtonState.Pressed) return;
            var moved = e.GetPosition(element) - _pressedAt.Value;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            _pressedAt = null;
            var args = new IndependentMouseEventArgs(e.MouseDevice, e.Timestamp);
            var start = RaiseStartDragEvent(args);
            if (start != null && !start.CanStartDrag) return;
            ViewInfo.DraggingRows = start?.DraggingRows ?? CalcDraggingRows(args);
            if (ViewInfo.DraggingRows == null || ViewInfo.DraggingRows.Count == 0) return;
            var data = new DataObject(typeof(DragDropManagerBase), this);
            System.Windows.DragDrop.DoDragDrop(element, data, DragDropEffects.Copy | DragDropEffects.Move);
        }

        public class DragDropManagerDropTargetFactory : IDropTargetFactory
        {
            public IDropTarget CreateDropTarget(UIElement dropTargetElement) => new ManagerTarget(GetDragDropManager(dropTargetElement));

            private sealed class ManagerTarget : IDropTarget
            {
                private readonly DragDropManagerBase _target;
                public ManagerTarget(DragDropManagerBase target) { _target = target; }
                public void Drop(UIElement source, Point pt) => _target?.OnDrop(GetDragDropManager(source), source, pt);
                public void OnDragLeave() => _target?.OnDragLeave();
                public void OnDragOver(UIElement source, Point pt) => _target?.OnDragOver(GetDragDropManager(source), source, pt);
            }
        }
    }

    /// <summary>Drags the selected rows of the grid it is attached to.</summary>
    public class GridDragDropManager : DragDropManagerBase
    {
        private GridControl Grid => AssociatedElement as GridControl;

        protected override IList ItemsSource => Grid?.Rows;
        protected override IList CalcDraggingRows(IndependentMouseEventArgs e) => Grid?.GetSelectedRowHandles().Select(Grid.GetRow).ToList();
        protected override StartDragEventArgs RaiseStartDragEvent(IndependentMouseEventArgs e) => new StartDragEventArgs { DraggingRows = CalcDraggingRows(e) };

        protected virtual ISupportDragDrop CreateDragSource(DataViewDragDropManager dataViewDragDropManager) => new GridDragSource(this);

        protected virtual IDragElement CreateDragElement(Point offset, FrameworkElement owner) => new DragElement(offset);

        internal IDragElement MakeDragElement(Point offset, FrameworkElement owner) => CreateDragElement(offset, owner);

        private sealed class DragElement : IDragElement
        {
            public DragElement(Point offset) { Location = offset; }
            public Point Location { get; private set; }
            public void UpdateLocation(Point newPos) => Location = newPos;
            public void Destroy() { }
        }

        public class GridDragSource : ISupportDragDrop
        {
            private readonly DragDropManagerBase _manager;

            public GridDragSource(DragDropManagerBase manager) { _manager = manager; }

            public FrameworkElement SourceElement => _manager.AssociatedElement;
            public virtual bool CanStartDrag(object sender, MouseButtonEventArgs e) => true;
            public virtual IDragElement CreateDragElement(Point offset) => (_manager as GridDragDropManager)?.MakeDragElement(offset, SourceElement);
            public virtual IDropTarget CreateEmptyDropTarget() => null;
            public virtual IEnumerable<UIElement> GetTopLevelDropContainers() => new UIElement[] { Window.GetWindow(SourceElement) }.Where(w => w != null);
            public virtual bool IsCompatibleDropTargetFactory(IDropTargetFactory factory, UIElement dropTargetElement) => factory is DragDropManagerDropTargetFactory;
        }
    }
}
