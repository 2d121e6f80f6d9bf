/*
 * Code-behind that connects the view model's events to the DevExpress grid, running each grid call
 * on the grid's dispatcher. Paired begin/end events bracket bulk data and column changes. After
 * async processing, the selected row handles are saved and the grid refreshed. When the grid
 * reports its async operation done, that selection is reapplied, and after a folder change all
 * groups are collapsed. Selection changes push the loaded task rows into the view model's
 * SelectedTasks, and double-click state decides whether the next group expand/collapse is allowed.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace TalraLio.Client.Module.TaskList.View
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Controls;
  using System.Windows.Input;

  [ExcludeFromCodeCoverage]
  public partial class TaskGridView : ITaskGridView
  {
    /// <summary>
    /// Set by the double-click handler from the mouse button, then read and reset to true by the
    /// group toggle handler, so only the toggle right after a non-left double-click is refused.
    /// </summary>
    private bool _allowExpand = true;
    /// <summary>
    /// Together with _rowHandle this links ViewModelAsyncProcessingCompleted to
    /// TaskGrid_OnAsyncOperationCompleted, which reapplies the saved selection only when this flag
    /// is set.
    /// </summary>
    private bool _refreshingData;
    private int[] _rowHandle;
    private readonly ITaskGridViewModel _viewModel;
    /// <summary>
    /// Raised on a folder change and cleared once TaskGrid_OnAsyncOperationCompleted has queued the
    /// group collapse.
    /// </summary>
    private bool _folderChanged;

    public TaskGridView(ITaskGridViewModel viewModel)
    {
      InitializeComponent();
      _viewModel = viewModel;
      _viewModel.FolderChanged += ViewModelFolderChanged;

      _viewModel.AsyncProcessingCompleted += ViewModelAsyncProcessingCompleted;

      _viewModel.AsyncColumnUpdateStarted += ViewModelAsyncColumnUpdateStarted;
      _viewModel.AsyncColumnUpdateCompleted += ViewModelAsyncColumnUpdateCompleted;
      _viewModel.GridDataBeginUpdate += BeginDataUpdate;
      _viewModel.GridDataEndUpdate += EndDataUpdate;
      _viewModel.ShowSearchPanel += ShowSearchPanel;
       
      SplitToolTip.DataContext = DataContext = _viewModel;
    }

    private void BeginDataUpdate(object sender, EventArgs e)
    {
      // Dispatcher.Invoke runs synchronously on the grid's thread, so the event may come from a
      // background thread and the handler returns only after the grid is in update mode.
      TaskGrid.Dispatcher.Invoke(() => { TaskGrid.BeginDataUpdate(); });
    }

    private void EndDataUpdate(object sender, EventArgs e)
    {
      TaskGrid.Dispatcher.Invoke(() =>
      {
        // The focused handle is read before EndDataUpdate, because ending the update can move
        // focus; it is put back only when the view model's DisableAutoScroll is set.
        var focusedHandle = TaskGrid.View.FocusedRowHandle;
        TaskGrid.EndDataUpdate();
        if ((sender as TaskGridViewModel).DisableAutoScroll)
        {
          TaskGrid.View.FocusedRowHandle = focusedHandle;
        }
      });
    }

    private void ViewModelFolderChanged(object sender, EventArgs e)
    {
      TableView.Dispatcher.Invoke( () => { TableView.MoveFirstRow(); });
      _folderChanged = true;
    }

    private void ViewModelAsyncProcessingCompleted(object sender, EventArgs e)
    {
      TaskGrid.Dispatcher.Invoke(() =>
      {
        _refreshingData = true;
        // The handles are captured before RefreshData so the selection can be restored after the
        // grid finishes reloading.
        _rowHandle = TaskGrid.GetSelectedRowHandles();
        TaskGrid.RefreshData();
      });
    }

    private void ViewModelAsyncColumnUpdateStarted(object sender, EventArgs e)
    {
      // Data update begins first and column update second, at DataBind priority; the completed
      // handler ends them in reverse order so the nesting stays balanced.
      TaskGrid.Dispatcher.Invoke(() => { TaskGrid.BeginDataUpdate(); });
      TaskGrid.Dispatcher.Invoke(() => { TaskGrid.Columns.BeginUpdate(); },
        System.Windows.Threading.DispatcherPriority.DataBind);
    }
    private void ViewModelAsyncColumnUpdateCompleted(object sender, EventArgs e)
    {
      TaskGrid.Dispatcher.Invoke(() => { TaskGrid.Columns.EndUpdate(); }, System.Windows.Threading.DispatcherPriority.DataBind);
      TaskGrid.Dispatcher.Invoke(() => { TaskGrid.EndDataUpdate();});
    }

    private void TaskGrid_OnAsyncOperationCompleted(object sender, System.Windows.RoutedEventArgs e)
    {
      if (_refreshingData)
      {
        _refreshingData = false;
        foreach (var rowHandle in _rowHandle)
        {
          TaskGrid.SelectItem(rowHandle);
        }
      }
      
      if (_folderChanged)
      {
        // ApplicationIdle priority delays the collapse until the dispatcher has no pending layout
        // or binding work.
        TaskGrid.Dispatcher.Invoke( () => { TaskGrid.CollapseAllGroups(); }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        _folderChanged = false;
      }
    }

    private void TaskGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
    {
      if (_viewModel != null)
      {
        var currentSelection = new List<ITaskViewModel>();

        var rowHandles = TaskGrid.GetSelectedRowHandles();
        // A null result returns early and leaves SelectedTasks unchanged.
        if (rowHandles == null)
          return;

        foreach (var rowHandle in rowHandles)
        {
          // Negative handles are not data rows and are skipped.
          if (rowHandle >= 0)
          {
            // If the row is not loaded yet, the callback adds it to the captured currentSelection
            // list once it arrives.
            var row = TaskGrid.DataController.GetRow(rowHandle,
            row2 =>
            {
              ProcessRow(row2, currentSelection);
            });

            ProcessRow(row, currentSelection);
          }
        }
        _viewModel.SelectedTasks = currentSelection;
      }
    }

    private void ProcessRow(object row, IList<ITaskViewModel> selection)
    {
      // NotLoadedObject placeholders are skipped, so a row that is still loading is added only
      // through the GetRow callback.
      if (row != null && !(row is NotLoadedObject))
      {
        selection.Add(row as ITaskViewModel);
      }
    }

    private void TaskGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs args)
    {
      _allowExpand = args.ChangedButton == MouseButton.Left;
      // A left double-click on a row opens its task (the grid's RowDoubleClick to OpenTaskCommand, as EventArgsToXpfGridRowConverter reads it).
      var hitInfo = TableView.CalcHitInfo(args.GetPosition(TaskGrid));
      var row = _allowExpand && hitInfo.HitTest == TableViewHitTest.Row ? TaskGrid.GetRow(hitInfo.RowHandle) : null;
      if (row != null && _viewModel.OpenTaskCommand.CanExecute(row)) _viewModel.OpenTaskCommand.Execute(row);
    }
    private void TaskGrid_OnToggleColapse(object sender, RowAllowEventArgs e)
    {
      // The stored flag is used once, then reset, so later expand or collapse actions are allowed
      // again.
      e.Allow = _allowExpand;
      _allowExpand = true;
    }

    private void TableView_OnShowGridMenu(object sender, GridMenuEventArgs e)
    {
        var tableView = sender as TableView;
        if(tableView==null) return;
        var dependencyObject = e?.TargetElement as System.Windows.DependencyObject;
        if(dependencyObject==null) return;
        // The row under the clicked element is focused before the menu opens, so menu commands act
        // on that row; group and invalid handles are left alone.
        var rowHandle = tableView.GetRowHandleByTreeElement(dependencyObject);
        if (rowHandle >= 0 && tableView.FocusedRowHandle != rowHandle)
        {
            tableView.FocusedRowHandle = rowHandle;
        }
    }

    private void ShowSearchPanel(object sender, EventArgs e)
    {
      TaskGrid.Dispatcher.Invoke(() =>
      {
        TaskGrid.View.Commands.ShowSearchPanel.Execute(null);
        // SearchControl can still be null right after the command runs, hence the check before
        // focusing.
        if (TaskGrid.View.SearchControl != null) TaskGrid.View.SearchControl.Focus();
      });
    }
  }
}
