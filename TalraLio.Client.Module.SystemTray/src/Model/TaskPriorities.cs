/*
 * Implements ITaskPriorities with a task id fixed at construction, while the priority and folder
 * list can be replaced later. The constructor stores the folders list reference it receives.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.SystemTray.Model
{
    public class TaskPriorities : ITaskPriorities
    {
        public TaskPriorities(Guid taskId, Priority priority, IList<Folder> folders)
        {
            TaskId = taskId;
            Priority = priority;
            Folders = folders;
        }

        public Guid TaskId { get; }
        public Priority Priority { get; set; }
        public IList<Folder> Folders { get; set; }
    }
}
