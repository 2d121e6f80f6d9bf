/*
 * Customizes grid drag-and-drop so dragged rows come from a GridDragSource whose empty drop target
 * ignores every drop event, and shifts the drag image up and left of the pointer.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DragDropManagerBase = DevExpress.Xpf.Grid.DragDropManagerBase;

namespace TalraLio.Client.Module.TaskList.DragDrop
{
    /// <summary>
    /// Source drag and drop manager
    /// </summary>
    public class SourceDragDropManager : GridDragDropManager
    {        
        protected override ISupportDragDrop CreateDragSource(DataViewDragDropManager dataViewDragDropManager)
        {
            // Returns the GridDragSource declared below, so releasing outside any target reaches
            // EmptyDropTarget.
            return new global::TalraLio.Client.Module.TaskList.DragDrop.GridDragSource(this);
        }

        protected override IDragElement CreateDragElement(Point offset, FrameworkElement owner)
        {
            // Moves the drag image 35 units left and 70 up; an offset of (100, 100) becomes (65,
            // 30).
            offset.X = offset.X - 35;
            offset.Y = offset.Y - 70; // height of grid row + padding

            return base.CreateDragElement(offset, owner);
        }
    }

    public class GridDragSource : GridDragDropManager.GridDragSource, ISupportDragDrop
    {
        public GridDragSource(DragDropManagerBase manager) : base(manager)
        {
        }

        /// <summary>
        /// Re-declaring ISupportDragDrop lets this explicit method supply the empty target.
        /// </summary>
        IDropTarget ISupportDragDrop.CreateEmptyDropTarget()
        {
            return new EmptyDropTarget();
        }
    }

    /// <summary>
    /// Drop, OnDragLeave and OnDragOver do nothing, so releasing outside a target changes nothing.
    /// </summary>
    public class EmptyDropTarget : IDropTarget
    {
        public void Drop(UIElement source, Point pt)
        {
        }

        public void OnDragLeave()
        {
        }

        public void OnDragOver(UIElement source, Point pt)
        {
            
        }
    }
}
