/*
 * A DevExpress grid TableView whose empty drop target is a TableViewRemoveColumnDropTarget for
 * this view, and which relays ColumnDropped calls to OnColumnDropped subscribers.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using TalraLio.Client.Common.Infrastructure.Behaviours;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    public class TalraLioTableView : TableView, ITalraLioTableView
    { 
        protected override IDropTarget CreateEmptyDropTarget()
        {
            return new TableViewRemoveColumnDropTarget(this);
        }

        public event DropEventHandler OnColumnDropped;

        /// <summary>
        /// Passes the caller's sender through unchanged and does nothing when there are no
        /// subscribers.
        /// </summary>
        public void ColumnDropped(object sender)
        {
            OnColumnDropped?.Invoke(sender);
        }
    }
}
