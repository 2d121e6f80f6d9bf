/*
 * Drop target used when a column header is dropped to remove it: it ungroups the dropped column
 * and then tells the owning table view.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Windows;

    using TalraLio.Client.Common.Infrastructure.Controls;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.Native;

    internal class TableViewRemoveColumnDropTarget : RemoveColumnDropTarget
    {
        #region Fields

        private readonly ITalraLioTableView _table;

        #endregion


        #region Constructors and Destructors

        public TableViewRemoveColumnDropTarget(ITalraLioTableView table)
        {
            this._table = table;
        }

        #endregion


        /// <summary>
        /// Sources other than a GridColumnHeader are ignored; a GroupIndex of -1 takes the column
        /// out of grouping before ColumnDropped is called.
        /// </summary>
        public override void Drop(UIElement source, Point pt)
        {
            if (source is GridColumnHeader columnHeader)
            {
                ((GridColumn)columnHeader.DataContext).GroupIndex = -1;
                this._table.ColumnDropped(source);
            }
        }

    }
}
