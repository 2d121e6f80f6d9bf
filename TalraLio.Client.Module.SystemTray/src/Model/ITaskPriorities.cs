/*
 * Pairs a task id with its priority and the folders the task belongs to.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.SystemTray.Model
{
    public interface ITaskPriorities
    {
        Guid TaskId { get; }
        Priority Priority { get; set; }
        IList<Folder> Folders { get; set; }
    }
}
