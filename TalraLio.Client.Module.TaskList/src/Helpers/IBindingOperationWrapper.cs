/*
 * Declares one generic method that takes a collection and a lock object to enable collection
 * synchronization.
 */
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Interface of IBindingOperationWrapper
    /// </summary>
    public interface IBindingOperationWrapper
    {
        void EnableCollectionSynchronization<T>(IEnumerable<T> enumerable, object @lock);
    }
}
