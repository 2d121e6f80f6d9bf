namespace TalraLio.Core
{
    /// <summary>
    /// Describes how a column should be sorted: the column name, an optional value
    /// and the sort direction. A list of these is passed to the service in a search condition.
    /// </summary>
    public class ColumnSortDetails
    {
        /// <summary>
        /// Column to sort by, normally one of the column name constants.
        /// </summary>
        public string ColumnName { get; set; }

        public object ColumnValue { get; set; }

        /// <summary>
        /// This must be ColumnSorterAction but it cannot be.
        /// </summary>
        public int Direction { get; set; }
    }
}
