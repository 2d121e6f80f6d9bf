// Stand-in for DevExpress 19.2 grid and tree list (DevExpress.Xpf.Grid, DevExpress.Xpf.Grid.TreeList,
// DevExpress.Xpf.Grid.Native, DevExpress.Xpf.Grid.DragDrop): a plain WPF DataGrid behind GridControl, a TreeView behind
// TreeListControl; row handles are positions in the bound list. A right-click on a data row raises ShowGridMenu, then
// opens the table view's RowCellMenuCustomizations as a plain WPF ContextMenu (a MenuItem per bar item, following its
// Content, Command, CommandParameter, IsEnabled and IsVisible); as in DevExpress, the bar items bind against a
// GridCellMenuInfo for that row (View: the view, whose DataContext is its control's; Row.Row: the row's data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public delegate void DropEventHandler(object sender);

    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty ActualWidthProperty = DependencyProperty.Register("ActualWidth", typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN, (d, e) => d.SetCurrentValue(ActualWidthProperty, e.NewValue)));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(BaseColumn), new PropertyMetadata(null));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));

        public double ActualWidth => (double)GetValue(ActualWidthProperty);
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        /// <summary>Shows the header; its DataContext is the Header.</summary>
        public DataTemplate HeaderTemplate { get; set; }
    }

    public class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(ColumnBase), new PropertyMetadata(null));
        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register("EditSettings", typeof(BaseEditSettings), typeof(ColumnBase), new PropertyMetadata(null));

        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public BindingBase Binding { get; set; }
        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public DataTemplateSelector CellTemplateSelector { get; set; }
        public DataTemplate CellTemplate { get; set; }

        /// <summary>The path the column reads from each row: its binding's path, else its field name.</summary>
        internal string Path => (Binding as Binding)?.Path?.Path ?? FieldName;
    }

    public class GridColumn : ColumnBase
    {
        /// <summary>
        /// GroupIndex is only stored: rows are never grouped by it in this stub, unlike DevExpress,
        /// where a GroupIndex of zero or more groups the grid by that column.
        /// </summary>
        public static readonly DependencyProperty GroupIndexProperty = DependencyProperty.Register("GroupIndex", typeof(int), typeof(GridColumn), new PropertyMetadata(-1));
        public int GroupIndex { get => (int)GetValue(GroupIndexProperty); set => SetValue(GroupIndexProperty, value); }
    }

    public class ColumnCollection<T> : ObservableCollection<T> where T : ColumnBase
    {
        private int _updates;
        /// <summary>
        /// BeginUpdate and EndUpdate only count here. Each change still raises CollectionChanged,
        /// so GridControl rebuilds its columns at once. DevExpress holds column updates back until
        /// the last EndUpdate.
        /// </summary>
        public void BeginUpdate() => _updates++;
        public void EndUpdate() { if (_updates > 0) _updates--; }
    }

    public class GridColumnCollection : ColumnCollection<GridColumn> { }

    public class GridColumnHeader : ContentControl { }

    public class GroupPanelControl : Control
    {
        public bool IsGrouped { get; internal set; }
    }

    public class RowData
    {
        public RowData(object row, int rowHandle) { Row = row; RowHandle = rowHandle; }
        public object Row { get; }
        public int RowHandle { get; }
    }

    public class GridCellData
    {
        public GridCellData(RowData rowData, ColumnBase column) { RowData = rowData; Column = column; }
        public RowData RowData { get; }
        public ColumnBase Column { get; }
        public object Value => RowData?.Row == null || Column?.Path == null ? null : RowData.Row.GetType().GetProperty(Column.Path)?.GetValue(RowData.Row);
    }

    public class EditGridCellData : GridCellData
    {
        public EditGridCellData(RowData rowData, ColumnBase column) : base(rowData, column) { }
    }

    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    public class CellValue
    {
        public CellValue(object row, string property, object value) { Row = row; Property = property; Value = value; }
        public object Row { get; }
        public string Property { get; }
        public object Value { get; }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(CellValue cell, object oldValue) { Cell = cell; OldValue = oldValue; }
        public CellValue Cell { get; }
        public object Value => Cell.Value;
        public object OldValue { get; }
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs { }
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class RowAllowEventArgs : RoutedEventArgs
    {
        public RowAllowEventArgs(int rowHandle) { RowHandle = rowHandle; Allow = true; }
        public int RowHandle { get; }
        public bool Allow { get; set; }
    }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(object targetElement) { TargetElement = targetElement; }
        public object TargetElement { get; }
    }
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    /// <summary>The DataContext of a row menu's bar items: the view, and the row the menu is for.</summary>
    public class GridCellMenuInfo
    {
        public GridCellMenuInfo(DataViewBase view, RowData row) { View = view; Row = row; }
        public DataViewBase View { get; }
        public RowData Row { get; }
    }

    public class EditorEventArgs : RoutedEventArgs
    {
        public EditorEventArgs(GridColumn column, int rowHandle, object value) { Column = column; RowHandle = rowHandle; Value = value; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public object Value { get; }
    }
    public delegate void EditorEventHandler(object sender, EditorEventArgs e);

    public enum TableViewHitTest { None = 0, ColumnHeaderPanel = 3, ColumnHeader = 4, GroupPanel = 10, Row = 17, RowCell = 18, DataArea = 26 }

    public abstract class GridViewHitInfoBase
    {
        public int RowHandle { get; protected set; } = int.MinValue;
    }

    public class TableViewHitInfo : GridViewHitInfoBase
    {
        public TableViewHitInfo(TableViewHitTest hitTest, int rowHandle) { HitTest = hitTest; RowHandle = rowHandle; }
        public TableViewHitTest HitTest { get; }
        public bool InColumnHeader => HitTest == TableViewHitTest.ColumnHeader || HitTest == TableViewHitTest.ColumnHeaderPanel;
        public bool InGroupPanel => HitTest == TableViewHitTest.GroupPanel;
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(MouseButton changedButton, GridViewHitInfoBase hitInfo) { ChangedButton = changedButton; HitInfo = hitInfo; }
        public MouseButton ChangedButton { get; }
        public GridViewHitInfoBase HitInfo { get; }
    }

    public class GridViewCommands
    {
        public GridViewCommands(DataViewBase view) { ShowSearchPanel = new Command(() => view.ShowSearchPanelNow()); }
        public ICommand ShowSearchPanel { get; }

        private sealed class Command : ICommand
        {
            private readonly Action _action;
            public Command(Action action) { _action = action; }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) => true;
            public void Execute(object parameter) => _action();
        }
    }

    /// <summary>How a data control shows its rows.</summary>
    public abstract class DataViewBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register("FocusedRowHandle", typeof(int), typeof(DataViewBase), new PropertyMetadata(int.MinValue));

        protected DataViewBase() { Commands = new GridViewCommands(this); }

        public DataControlBase DataControl { get; internal set; }
        public int FocusedRowHandle { get => (int)GetValue(FocusedRowHandleProperty); set => SetValue(FocusedRowHandleProperty, value); }
        public GridViewCommands Commands { get; }
        public Control SearchControl { get; private set; }

        /// <summary>
        /// Showing the search panel only creates a TextBox that is placed nowhere and filters
        /// nothing, unlike DevExpress, which shows a search panel that filters the rows.
        /// </summary>
        internal void ShowSearchPanelNow() => SearchControl = SearchControl ?? new TextBox();

        public void MoveFirstRow() { if (DataControl?.RowCount > 0) FocusedRowHandle = 0; }

        /// <summary>The row of the element: the row of the grid row holding it (a templated cell's elements have the cell's
        /// data as DataContext), else the row its data context is among the control's rows.</summary>
        public int GetRowHandleByTreeElement(DependencyObject element)
        {
            for (var d = element; d != null; d = d is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
                if (d is DataGridRow gridRow) return DataControl?.GetRowHandleByListIndex(gridRow.Item) ?? int.MinValue;
            var row = (element as FrameworkElement)?.DataContext ?? (element as FrameworkContentElement)?.DataContext;
            return DataControl?.GetRowHandleByListIndex(row) ?? int.MinValue;
        }

        protected virtual IDropTarget CreateEmptyDropTarget() => null;
        internal IDropTarget EmptyDropTarget() => CreateEmptyDropTarget();
    }

    public abstract class GridViewBase : DataViewBase
    {
        public event EditorEventHandler HiddenEditor;
        internal void RaiseHiddenEditor(EditorEventArgs e) => HiddenEditor?.Invoke(this, e);
    }

    public class TableView : GridViewBase
    {
        public GridControl Grid => DataControl as GridControl;

        public event GridMenuEventHandler ShowGridMenu;

        /// <summary>The bar items of a data row's menu.</summary>
        public ObservableCollection<Bars.BarItem> RowCellMenuCustomizations { get; } = new ObservableCollection<Bars.BarItem>();

        /// <summary>A right-click: ShowGridMenu, then, over a data row, the row's menu.</summary>
        internal void ShowMenu(FrameworkElement placementTarget, ContextMenuEventArgs e)
        {
            ShowGridMenu?.Invoke(this, new GridMenuEventArgs(e.OriginalSource));
            var rowHandle = GetRowHandleByTreeElement(e.OriginalSource as DependencyObject);
            if (rowHandle < 0 || RowCellMenuCustomizations.Count == 0) return;
            var info = new GridCellMenuInfo(this, new RowData(DataControl.GetRow(rowHandle), rowHandle));
            var menu = new ContextMenu { PlacementTarget = placementTarget };
            foreach (var item in RowCellMenuCustomizations)
            {
                // The item's bindings take their values for this row.
                item.DataContext = info;
                var menuItem = new MenuItem();
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(nameof(item.Content)) { Source = item });
                menuItem.SetBinding(MenuItem.CommandProperty, new Binding(nameof(item.Command)) { Source = item });
                menuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding(nameof(item.CommandParameter)) { Source = item });
                menuItem.SetBinding(UIElement.IsEnabledProperty, new Binding(nameof(item.IsEnabled)) { Source = item });
                menuItem.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(item.Visibility)) { Source = item });
                menu.Items.Add(menuItem);
            }
            menu.IsOpen = true;
            e.Handled = true;
        }

        public IList<GridCell> GetSelectedCells() =>
            Grid == null ? new List<GridCell>() : Grid.GetSelectedRowHandles().SelectMany(h => Grid.Columns.Select(c => new GridCell(h, c))).ToList();

        /// <summary>
        /// The only results are None when there is no grid, ColumnHeader, Row and DataArea. A hit
        /// on a cell reports Row, not RowCell, and the group panel is never reported. DevExpress
        /// tells these areas apart.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(Point point)
        {
            var grid = Grid;
            if (grid == null) return new TableViewHitInfo(TableViewHitTest.None, int.MinValue);
            var hit = grid.InputHitTest(point) as DependencyObject;
            for (var d = hit; d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
            {
                if (d is System.Windows.Controls.Primitives.DataGridColumnHeader) return new TableViewHitInfo(TableViewHitTest.ColumnHeader, int.MinValue);
                if (d is DataGridRow row) return new TableViewHitInfo(TableViewHitTest.Row, grid.GetRowHandleByListIndex(row.Item));
            }
            return new TableViewHitInfo(TableViewHitTest.DataArea, int.MinValue);
        }
    }

    /// <summary>Rows that may change on another thread than the control's (between BeginDataUpdate and EndDataUpdate, or
    /// with TreeListDataController.DisableThreadingProblemsDetection): WPF takes their changes through collection synchronization.</summary>
    internal sealed class AnyThreadRows : IValueConverter
    {
        public static readonly AnyThreadRows Instance = new AnyThreadRows();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is IEnumerable rows) BindingOperations.EnableCollectionSynchronization(rows, rows);
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => value;
    }

    public abstract class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(DataViewBase), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) =>
            {
                if (!(e.NewValue is DataViewBase v)) return;
                v.DataControl = (DataControlBase)d;
                // As in DevExpress, the view's DataContext is its control's.
                v.SetBinding(FrameworkContentElement.DataContextProperty, new Binding(nameof(DataContext)) { Source = d });
            }));

        private int _updates;

        protected DataControlBase() { Loaded += OnLoaded; }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e) { }

        internal IList Rows => ItemsSource is IList list ? list : (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        public int RowCount => Rows.Count;

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : null;
        /// <summary>
        /// This takes the row object and returns its position in the bound list: -1 when the row is
        /// absent, int.MinValue for null. DevExpress's method of this name takes a list index and
        /// maps it to a row handle.
        /// </summary>
        public int GetRowHandleByListIndex(object row) => row == null ? int.MinValue : Rows.IndexOf(row);

        public void BeginDataUpdate() => _updates++;
        public void EndDataUpdate() { if (_updates > 0 && --_updates == 0) RefreshData(); }
        public virtual void RefreshData() => CollectionViewSource.GetDefaultView(ItemsSource)?.Refresh();

        /// <summary>Per-row state objects, kept for attached properties.</summary>
        private readonly Dictionary<int, DependencyObject> _rowStates = new Dictionary<int, DependencyObject>();
        public DependencyObject GetRowState(int rowHandle, bool createNewIfNotExist)
        {
            if (!_rowStates.TryGetValue(rowHandle, out var state) && createNewIfNotExist) _rowStates[rowHandle] = state = new DependencyObject();
            return state;
        }
    }

    public class GridDataController
    {
        private readonly GridControl _grid;
        internal GridDataController(GridControl grid) { _grid = grid; }

        /// <summary>The row at the handle; the callback is for rows that load later (never, for an in-memory list).</summary>
        public object GetRow(int rowHandle, Action<object> onRowLoaded) => _grid.GetRow(rowHandle);
    }

    /// <summary>The data grid: a WPF DataGrid showing the rows through the columns.</summary>
    [ContentProperty(nameof(Columns))]
    public class GridControl : DataControlBase
    {
        public static readonly RoutedEvent AsyncOperationCompletedEvent = EventManager.RegisterRoutedEvent("AsyncOperationCompleted", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(GridControl));
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Direct, typeof(GridSelectionChangedEventHandler), typeof(GridControl));
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnColumnsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        private readonly DataGrid _grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = false, SelectionMode = DataGridSelectionMode.Extended };

        public GridControl()
        {
            DataController = new GridDataController(this);
            Columns.CollectionChanged += (s, e) => BuildColumns();
            _grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this, Converter = AnyThreadRows.Instance });
            _grid.SelectionChanged += (s, e) => RaiseEvent(new GridSelectionChangedEventArgs { RoutedEvent = SelectionChangedEvent });
            _grid.CellEditEnding += (s, e) =>
            {
                var column = Columns.FirstOrDefault(c => c.Header == e.Column.Header);
                if (View is GridViewBase v && column != null)
                    v.RaiseHiddenEditor(new EditorEventArgs(column, GetRowHandleByListIndex(e.Row.Item), (e.EditingElement as TextBox)?.Text));
            };
            _grid.ContextMenuOpening += (s, e) => (View as TableView)?.ShowMenu(_grid, e);
            // As in DevExpress, a cell whose row property has no public setter is not edited (a two-way editor on it would throw).
            _grid.BeginningEdit += (s, e) => e.Cancel = e.Row.Item.GetType().GetProperty(((e.Column as DataGridBoundColumn)?.Binding as Binding)?.Path?.Path ?? "")?.GetSetMethod() == null;
            AddVisualChild(_grid);
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridDataController DataController { get; }

        /// <summary>Items that each become a column through ColumnGeneratorTemplate.</summary>
        public IEnumerable ColumnsSource { get => (IEnumerable)GetValue(ColumnsSourceProperty); set => SetValue(ColumnsSourceProperty, value); }
        /// <summary>A template whose root is a GridColumn; the column gets its item of ColumnsSource as DataContext.</summary>
        public DataTemplate ColumnGeneratorTemplate { get; set; }
        /// <summary>Picks each item's column template; ColumnGeneratorTemplate when it picks none.</summary>
        public DataTemplateSelector ColumnGeneratorTemplateSelector { get; set; }

        public event RoutedEventHandler AsyncOperationCompleted { add => AddHandler(AsyncOperationCompletedEvent, value); remove => RemoveHandler(AsyncOperationCompletedEvent, value); }
        public event GridSelectionChangedEventHandler SelectionChanged { add => AddHandler(SelectionChangedEvent, value); remove => RemoveHandler(SelectionChangedEvent, value); }
        public event RowAllowEventHandler GroupRowExpanding;
        public event RowAllowEventHandler GroupRowCollapsing;

        protected override int VisualChildrenCount => 1;
        protected override System.Windows.Media.Visual GetVisualChild(int index) => _grid;
        protected override Size MeasureOverride(Size constraint) { _grid.Measure(constraint); return _grid.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { _grid.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }

        private void BuildColumns()
        {
            _grid.Columns.Clear();
            foreach (var c in Columns)
            {
                var column = c.CellTemplate != null || c.CellTemplateSelector != null ? new CellTemplateColumn(this, c) { Header = c.Header ?? c.FieldName }
                    : (DataGridColumn)new DataGridTextColumn { Header = c.Header ?? c.FieldName, Binding = c.Binding ?? (c.FieldName == null ? null : new Binding(c.FieldName) { StringFormat = c.EditSettings?.DisplayFormat }) };
                column.HeaderTemplate = c.HeaderTemplate;
                column.Visibility = c.Visible ? Visibility.Visible : Visibility.Collapsed;
                if (c.Width > 0) column.Width = c.Width;
                // The column's ActualWidth follows the shown column's, as a user resizes it.
                BindingOperations.SetBinding(c, BaseColumn.ActualWidthProperty, new Binding(nameof(DataGridColumn.ActualWidth)) { Source = column });
                _grid.Columns.Add(column);
            }
        }

        private void OnColumnsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged o) o.CollectionChanged -= OnColumnsSourceCollectionChanged;
            if (newSource is INotifyCollectionChanged n) n.CollectionChanged += OnColumnsSourceCollectionChanged;
            GenerateColumns();
        }

        // The source may change on another thread: the columns are made again on the grid's.
        private void OnColumnsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Dispatcher.Invoke(GenerateColumns);

        private void GenerateColumns()
        {
            Columns.Clear();
            if (ColumnsSource == null) return;
            foreach (var item in ColumnsSource)
            {
                var template = ColumnGeneratorTemplateSelector?.SelectTemplate(item, this) ?? ColumnGeneratorTemplate;
                if (template == null) continue;
                var column = (GridColumn)template.LoadContent();
                column.DataContext = item;
                Columns.Add(column);
            }
            // The new columns' bindings take their values at DataBind priority: the grid's columns are built again after that.
            Dispatcher.BeginInvoke(new Action(BuildColumns), DispatcherPriority.Loaded);
        }

        /// <summary>A column shown through its CellTemplate, else the template its CellTemplateSelector picks for the cell, else
        /// the cell's text; the template's DataContext is the cell's data (RowData.Row is the row, Value the column's value in it).</summary>
        private sealed class CellTemplateColumn : DataGridColumn
        {
            private readonly GridControl _owner;
            private readonly ColumnBase _column;

            public CellTemplateColumn(GridControl owner, ColumnBase column) { _owner = owner; _column = column; }

            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                var data = new EditGridCellData(new RowData(dataItem, _owner.GetRowHandleByListIndex(dataItem)), _column);
                var template = _column.CellTemplate ?? _column.CellTemplateSelector.SelectTemplate(data, cell);
                if (template != null) return new ContentPresenter { Content = data, ContentTemplate = template };
                var text = new TextBlock();
                text.SetBinding(TextBlock.TextProperty, _column.Binding ?? new Binding(_column.FieldName));
                return text;
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) => GenerateElement(cell, dataItem);
        }

        public int[] GetSelectedRowHandles() => _grid.SelectedItems.Cast<object>().Select(GetRowHandleByListIndex).Where(h => h >= 0).ToArray();

        public void SelectItem(int rowHandle)
        {
            var row = GetRow(rowHandle);
            if (row != null && !_grid.SelectedItems.Contains(row)) _grid.SelectedItems.Add(row);
        }

        public void CollapseAllGroups()
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource);
            if (view?.Groups == null) return;
            for (var i = 0; i < view.Groups.Count; i++)
            {
                // GroupRowCollapsing is raised once for each top-level group, with handles -1, -2
                // and so on. No group is collapsed and Allow is ignored, unlike DevExpress, which
                // collapses the group rows.
                var e = new RowAllowEventArgs(-1 - i);
                GroupRowCollapsing?.Invoke(this, e);
            }
        }

        internal bool AllowExpand(int groupRowHandle)
        {
            var e = new RowAllowEventArgs(groupRowHandle);
            GroupRowExpanding?.Invoke(this, e);
            return e.Allow;
        }

        public void SetCellValue(int rowHandle, GridColumn column, object value)
        {
            var row = GetRow(rowHandle);
            var property = row?.GetType().GetProperty(column.Path);
            if (property == null || !property.CanWrite) return;
            property.SetValue(row, value == null || property.PropertyType.IsInstanceOfType(value) ? value
                : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
        }

        public override void RefreshData()
        {
            base.RefreshData();
            RaiseEvent(new RoutedEventArgs(AsyncOperationCompletedEvent));
        }
    }

    // ---- tree list ----

    public class TreeListNode
    {
        public TreeListNode(object content, int rowHandle) { Content = content; RowHandle = rowHandle; }
        public object Content { get; }
        public int RowHandle { get; }
        public bool IsExpanded { get; set; }
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();
    }

    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class TreeListNodeAllowEventArgs : TreeListNodeEventArgs
    {
        public TreeListNodeAllowEventArgs(TreeListNode node) : base(node) { }
        public bool Allow { get; set; } = true;
    }

    public class TreeListNodeFilterEventArgs : TreeListNodeEventArgs
    {
        public TreeListNodeFilterEventArgs(TreeListNode node, bool visible) : base(node) { Visible = visible; }
        public bool Visible { get; set; }
    }

    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);
    public delegate void TreeListNodeAllowEventHandler(object sender, TreeListNodeAllowEventArgs e);
    public delegate void TreeListNodeFilterEventHandler(object sender, TreeListNodeFilterEventArgs e);

    public enum TreeDerivationMode { Selfreference, ChildNodesSelector, HierarchicalDataTemplate }

    public class TreeListView : DataViewBase
    {
        /// <summary>
        /// TreeDerivationMode, KeyFieldName and ParentFieldName are only stored. Children come from
        /// ChildNodesPath alone, so a self-referencing list shows flat here, unlike DevExpress,
        /// which builds the tree from the key and parent fields.
        /// </summary>
        public TreeDerivationMode TreeDerivationMode { get; set; }
        /// <summary>The property of each node that holds its child nodes (with TreeDerivationMode ChildNodesSelector).</summary>
        public string ChildNodesPath { get; set; }

        public static readonly DependencyProperty KeyFieldNameProperty = DependencyProperty.Register("KeyFieldName", typeof(string), typeof(TreeListView), new PropertyMetadata(null));
        public static readonly DependencyProperty ParentFieldNameProperty = DependencyProperty.Register("ParentFieldName", typeof(string), typeof(TreeListView), new PropertyMetadata(null));

        public string KeyFieldName { get => (string)GetValue(KeyFieldNameProperty); set => SetValue(KeyFieldNameProperty, value); }
        public string ParentFieldName { get => (string)GetValue(ParentFieldNameProperty); set => SetValue(ParentFieldNameProperty, value); }

        public event TreeListNodeAllowEventHandler NodeExpanding;
        public event TreeListNodeEventHandler NodeExpanded;
        public event TreeListNodeFilterEventHandler CustomNodeFilter;

        /// <summary>Expands a node, if NodeExpanding allows it.</summary>
        public bool ExpandNode(TreeListNode node)
        {
            var e = new TreeListNodeAllowEventArgs(node);
            NodeExpanding?.Invoke(this, e);
            if (!e.Allow) return false;
            // Only the node object changes: the TreeView shows the data items, not these nodes, so
            // nothing expands on screen, unlike DevExpress, where the node opens in the view.
            node.IsExpanded = true;
            NodeExpanded?.Invoke(this, new TreeListNodeEventArgs(node));
            return true;
        }

        /// <summary>Whether a node shows, after CustomNodeFilter has had its say.</summary>
        public bool IsNodeVisible(TreeListNode node)
        {
            var e = new TreeListNodeFilterEventArgs(node, true);
            CustomNodeFilter?.Invoke(this, e);
            // A false Visible hides nothing in this stub; the result only goes back to the caller,
            // unlike DevExpress, which leaves the node out of the view.
            return e.Visible;
        }
    }

    public class TreeListColumn : ColumnBase { }

    public class TreeListColumnCollection : ColumnCollection<TreeListColumn> { }

    /// <summary>A tree of rows: a WPF TreeView over the root nodes built from ItemsSource.</summary>
    public class TreeListControl : DataControlBase
    {
        public TreeListControl()
        {
            var tree = new FrameworkElementFactory(typeof(TreeView));
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { RelativeSource = RelativeSource.TemplatedParent });
            Template = new ControlTemplate(typeof(TreeListControl)) { VisualTree = tree };
            AddHandler(TreeView.SelectedItemChangedEvent, new RoutedPropertyChangedEventHandler<object>((s, e) => SelectedItem = e.NewValue));
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        /// <summary>Each node shows its first column's field, and its children from the view's ChildNodesPath.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!(VisualChildrenCount > 0 && GetVisualChild(0) is TreeView tree)) return;
            var text = new FrameworkElementFactory(typeof(TextBlock));
            if (Columns.FirstOrDefault()?.FieldName != null) text.SetBinding(TextBlock.TextProperty, new Binding(Columns[0].FieldName));
            var childNodesPath = (View as TreeListView)?.ChildNodesPath;
            tree.ItemTemplate = new HierarchicalDataTemplate { VisualTree = text, ItemsSource = childNodesPath == null ? null : new Binding(childNodesPath) { Converter = AnyThreadRows.Instance } };
        }
    }
}

namespace DevExpress.Data.TreeList
{
    public static class TreeListDataController
    {
        /// <summary>Kept for callers; the stand-in tree list does no cross-thread checks.</summary>
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.Xpf.CodeView
{
    // Named by a using directive in part 041; nothing of it is called.
    internal static class NamespaceAnchor { }

    public static class ListExtensions
    {
        // 041 TaskGridViewModel.ClearColumns: Columns.RemoveRange(0) empties the column list: every item from index on goes.
        public static void RemoveRange<T>(this IList<T> list, int index)
        {
            for (var i = list.Count - 1; i >= index; i--)
                list.RemoveAt(i);
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    using DevExpress.Xpf.Grid;

    /// <summary>Walks the nodes and all their descendants, depth first.</summary>
    public sealed class TreeListNodeIterator : IEnumerator<TreeListNode>
    {
        private readonly IEnumerable<TreeListNode> _roots;
        private IEnumerator<TreeListNode> _walk;

        public TreeListNodeIterator(IEnumerable<TreeListNode> nodes) { _roots = nodes; Reset(); }

        private static IEnumerable<TreeListNode> Walk(IEnumerable<TreeListNode> nodes)
        {
            foreach (var n in nodes)
            {
                yield return n;
                foreach (var c in Walk(n.Nodes)) yield return c;
            }
        }

        public TreeListNode Current => _walk.Current;
        object IEnumerator.Current => Current;
        public bool MoveNext() => _walk.MoveNext();
        public void Reset() => _walk = Walk(_roots).GetEnumerator();
        public void Dispose() => _walk.Dispose();
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>Drop target for column headers dropped outside the header panel.</summary>
    public class RemoveColumnDropTarget : IDropTarget
    {
        /// <summary>
        /// Drop does nothing in this stub, so a header dropped here leaves its column in place,
        /// unlike DevExpress, where the column is removed from the view.
        /// </summary>
        public virtual void Drop(UIElement source, Point pt) { }
        public virtual void OnDragLeave() { }
        public virtual void OnDragOver(UIElement source, Point pt) { }
    }
}
