/*
 * Keeps a thread-safe map from task Guid to Task. Add keeps the first entry stored for a key, and
 * Get returns null when the key is missing.
 */
using System;
using System.Collections.Concurrent;
using TalraLio.Client.API.Model;
using TalraLio.Module.Tasks.Interfaces;

namespace TalraLio.Module.Tasks
{
    public sealed class TaskCache : ITaskCache
    {
        private ConcurrentDictionary<Guid, Task> _cache;

        public TaskCache()
        {
            _cache = new ConcurrentDictionary<Guid, Task>();
        }

        public bool Add(Guid key, Task item)
        {
            // On a duplicate key this returns false and leaves the stored task in place rather
            // than replacing it.
            return _cache.TryAdd(key, item);
        }

        public void Clear()
        {
            _cache.Clear();
        }

        public Task Get(Guid key)
        {
            Task task;
            // A missing key gives null rather than an exception.
            return !_cache.TryGetValue(key, out task) ? null : task;
        }
    }
}
