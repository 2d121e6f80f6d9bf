/*
 * A grid that copies an edited cell's new value to all other selected cells in the same column. On
 * selection change, SelectedCells is rebuilt from the table view. When an editor closes, that list
 * is read to find the target cells. Both handlers are attached in OnLoaded, so neither behaviour
 * exists before the control has loaded.
 */
namespace TalraLio.Client.Module.Devices.View
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DevExpress.Xpf.Grid;

    public class MultiSelectEditGridControl : GridControl
    {
        public static DependencyProperty SelectedCellsProperty = DependencyProperty.Register(nameof(SelectedCells), typeof(List<object>), typeof(MultiSelectEditGridControl),
            new PropertyMetadata(new List<object>()));

        public List<object> SelectedCells
        {
            get => (List<object>) GetValue(SelectedCellsProperty);
            set => SetValue(SelectedCellsProperty, value);
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            SelectionChanged += MultiSelectEditGridControl_SelectionChanged;
            (View as TableView).HiddenEditor += MultiSelectEditGridControl_HiddenEditor;
        }

        private void MultiSelectEditGridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // The list is cleared and refilled in place rather than replaced, so it always mirrors
            // the current selection instead of accumulating.
            SelectedCells.Clear();
            SelectedCells.AddRange((View as TableView).GetSelectedCells().ToList());
        }

        private void MultiSelectEditGridControl_HiddenEditor(object sender, EditorEventArgs e)
        {
            var selectedRowHandles = GetSelectedRowHandles().ToList();

            foreach (GridCell cell in SelectedCells)
            {
                // Example: the user edits row 3 of column Name while cells (3,Name), (5,Name) and
                // (5,Id) are selected. The value goes to (3,Name) and (5,Name) only, and nothing
                // is copied if row 3 itself is not selected.
                if (cell.Column == e.Column && selectedRowHandles.Contains(cell.RowHandle) && selectedRowHandles.Contains(e.RowHandle))
                {
                    SetCellValue(cell.RowHandle, cell.Column, e.Value);
                }
            }
        }
    }
}
