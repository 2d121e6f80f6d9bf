/*
 * Stores a task's client and matter, and a requester id, as recently used.
 */
using TalraLio.Client.API.Model;
using System;

namespace TalraLio.Module.Tasks.Writers
{
    internal interface IMostRecentlyUsedWriter
    {
        void SaveClientAndMatter(Task task);
        void SaveRequestedBy(Guid requestedById);
    }
}
