/*
 * Keyed cache of API task models; Add reports a bool.
 */
using TalraLio.Client.API.Model;
using System;

namespace TalraLio.Module.Tasks.Interfaces
{
    public interface ITaskCache
    {
        bool Add(Guid key, Task item);
        Task Get(Guid key);
        void Clear();
    }
}
