using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Constants;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// One grid column's layout, sort and grouping settings.
    /// </summary>
    public interface IColumnViewModel
    {
        string Binding { get; set; }
        string FieldName { get; set; }
        string Header { get; set; }
        string Description { get; set; }
        int Width { get; set; }
        int MinWidth { get; set; }
        bool Visible { get; set; }
        int Order { get; set; }
        /// <summary>
        /// Sort and group orders give the column's rank among the columns sorted or grouped.
        /// </summary>
        int SortOrder { get; set; }
        string HeaderImagePath { get; }
        ColumnSortDirection SortDirection { get; set; }
        int GroupOrder { get; set; }

        /// <summary>
        /// The underlying API Model backing this ViewModel.
        /// </summary>
        Column Column { get; }

        /// <summary>
        /// Identifies the type (and hence function) of this column.
        /// </summary>
        TalraLioColumnType ColumnType { get; set; }

        /// <summary>
        /// True when settings differ from the backing column, so they need saving.
        /// </summary>
        bool Modified { get; }
        /// <summary>
        /// The grid sorts by this column while it is not shown.
        /// </summary>
        bool IsHiddenSort { get; }
    }
}
