using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.NetCommon;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DragDropManagerBase = DevExpress.Xpf.Grid.DragDropManagerBase;

namespace TalraLio.Client.Module.TaskList.DragDrop
{
    /// <summary>
    /// Target drag and drop management
    /// </summary>
    public class TargetDragDropManager : DragDropManagerBase
    {
        /// <summary>
        /// The drop target element; null when the attached object is not a FrameworkElement, and
        /// then drops are ignored.
        /// </summary>
        private FrameworkElement _target;
        private Border _border;

        /// <summary>
        /// This manager only receives drops, so the drag-source overrides below return null or
        /// false and a drag never starts from it.
        /// </summary>
        protected override System.Collections.IList CalcDraggingRows(DevExpress.Xpf.Core.IndependentMouseEventArgs e)
        {
            return null;
        }

        protected override bool CanStartDrag(System.Windows.Input.MouseButtonEventArgs e)
        {
            return false;
        }


        protected override IList ItemsSource
        {
            get { return null; }
        }

        protected override StartDragEventArgs RaiseStartDragEvent(DevExpress.Xpf.Core.IndependentMouseEventArgs e)
        {
            return null;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The factory must be registered before drags reach this element, or it is not found
            // as a drop target.
            DragManager.SetDropTargetFactory(AssociatedObject, new DropTargetFactory());
            SetDragDropManager(AssociatedObject as UIElement, this);

            _target = AssociatedObject as FrameworkElement;
            // The border comes from this instance's own visual tree, so it differs for each
            // folder.
            if (_target != null)
            {
                // Note: We are getting the folder border so, this can't be static
                _border = _target.GetVisualParent<Border>();
            }
        }

        protected override void OnDrop(DragDropManagerBase sourceManager, UIElement source, Point pt)
        {
            // Not a valid target so exit
            if (_target == null)
            {            
                return;
            }

            // Not a valid source so exit
            var fe = source as FrameworkElement;
            if (fe == null)
            {                
                return;
            }

            // Not a valid grid so exit
            var grid = fe.DataContext as ITaskGridViewModel;

            // Not a valid target so exit
            var target = ((_target.DataContext as GridCellData)?.RowData.Row as IFolderViewModel);

            // If the inbox target and active folder are the same, exit
            if (grid == null || target == null || target.Id == grid.CurrentFolderId || !target.CanDrop)
            {
                return;
            }

            // Build a reference to the task(s) being dragged, in this manner multi selects can be used.
            var dropTasks = sourceManager.ViewInfo.DraggingRows.Cast<ITaskViewModel>().Select(task => task.TaskModel).ToList();
            
            // Now reference the folder that the task was dropped in and copy this task.
            target.CopyTasks(dropTasks);
            
            // Reset border visibility
            if (_border != null)
            {
                DragDropHelper.SetIsDraggingOver(_border, false);
            }
        }

        public override void OnDragOver(DragDropManagerBase sourceManager, UIElement source, Point pt)
        {
            // Reset first so the target is refused unless the checks below accept it.
            sourceManager.SetDropTargetType(DropTargetType.None);
            // Make sure this is not the originating folder
            var target = (_target.DataContext as GridCellData)?.RowData.Row;
            if (target is IFolderViewModel folderVm)
            {
                var grid = (source as FrameworkElement)?.DataContext as ITaskGridViewModel;
                if (grid != null)
                {
                    // Check if valid and this folder is not the PARENT(source) folder
                    if (folderVm.CanDrop && folderVm.Id != grid.CurrentFolderId)
                    {
                        sourceManager.SetDropTargetType(DropTargetType.DataArea);
                    }
                    else if (folderVm.FolderType == TalraLioFolderType.Project && !folderVm.IsExpanded) 
                    {
                        // Expand project type folder for dropping sub-tasks.
                        folderVm.IsExpanded = true;
                    }
                }
            }

            // Set the border
            if (_border != null)
            {
                DragDropHelper.SetIsDraggingOver(_border, true);
            }
        }

        protected override void OnDragLeave()
        {
            // Reset border visibility
            if (_border != null)
            {
                DragDropHelper.SetIsDraggingOver(_border, false);
            }
        }
    }

    /// <summary>
    /// Drop target factory
    /// </summary>
    public class DropTargetFactory : DragDropManagerBase.DragDropManagerDropTargetFactory
    {
        public DropTargetFactory()
        {
        }
    }
}
