using DevExpress.Xpf.Grid;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    /// <summary>
    /// A table view told when a column header is dropped off the grid.
    /// </summary>
    public interface ITalraLioTableView
    {
        event DropEventHandler OnColumnDropped;

        void ColumnDropped(object sender);
    }
}
