/*
 * Forwards collection-synchronization requests to WPF's BindingOperations, letting bindings reach
 * an ObservableCollection<T> from other threads while the given lock object is held.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class BindingOperationWrapper : IBindingOperationWrapper
    {
        public void EnableCollectionSynchronization<T>(IEnumerable<T> enumerable, object @lock)
        {
            BindingOperations.EnableCollectionSynchronization(enumerable as ObservableCollection<T>, @lock);
        }
    }
}
