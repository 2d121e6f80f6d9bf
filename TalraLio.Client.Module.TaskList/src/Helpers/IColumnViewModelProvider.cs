using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Provides <see cref="IColumnViewModel"/>s from <see cref="Column"/>s.
    /// </summary>
    interface IColumnViewModelProvider
    {
        /// <summary>
        /// Creates the column view models.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <returns>A collection of column view models.</returns>
        ObservableCollection<IColumnViewModel> CreateColumnViewModels(ICollection<Column> columns);
    }
}
