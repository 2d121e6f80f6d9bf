/*
 * Read-only view of a file attached to a task.
 */
using System;

namespace TalraLio.Core.Data
{
    public interface IAttachment
    {
        Guid Guid { get; }

        Guid TaskGuid { get; }

        string Name { get; }

        int Type { get; }

        DateTime Modified { get; }
    }
}
