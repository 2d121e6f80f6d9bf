/*
 * Keeps tree children sorted by Order, then by name in current-culture order, when items are added
 * through AddItem.
 */
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public class TreeViewChildrenCollection<T> : ObservableCollection<T> where T : class, ITreeViewItemViewModel
    {
        public void AddItem(T item)
        {
            var index = GetInsertionIndex(item);

            InsertItem(index, item);
        }

        private int GetInsertionIndex(T item)
        {
            // Inserts after the last item that sorts at or before the new one, so equal items keep
            // their arrival order. For example, adding 2(A) to 1, 2(B) gives index 1.
            var insertPositionTreeViewItem = this.LastOrDefault(x => x.Order < item.Order || x.Order == item.Order && string.Compare(x.Name, item.Name, System.StringComparison.CurrentCulture) <= 0);
            return insertPositionTreeViewItem == null ? 0 : IndexOf(insertPositionTreeViewItem) + 1;
        }
    }
}
