/*
 * Wraps each supplied column in a view model built with false, keeping the input order, and ends
 * the list with one view model built with true over an unnamed column bound to the SortData
 * property.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    internal class ColumnViewModelProvider : IColumnViewModelProvider
    {
        public ObservableCollection<IColumnViewModel> CreateColumnViewModels(
            ICollection<Column> columns)
        {
            ObservableCollection<IColumnViewModel> columnViewModels = new ObservableCollection<IColumnViewModel>();

            foreach (Column column in columns)
            {
                // Every supplied column gets false here, so the trailing SortData entry is the
                // only one built with true.
                IColumnViewModel viewModel = new ColumnViewModel(column, false);
                columnViewModels.Add(viewModel);
            }

            // Always appended after the supplied columns, so an empty input still yields one
            // entry.
            columnViewModels.Add(new ColumnViewModel(new Column() { ColumnName = string.Empty, PropertyName = "SortData" }, true));

            return columnViewModels;
        }
    }
}
