/*
 * Extends the generic added, updated and removed processing for tasks with folder-level results.
 * It returns folders from task updates, a TasksMovedResult for tasks that change folders, and a
 * folder-to-tasks map for added tasks.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Task = Model.Task;
    using DataTask = Data.Model.Task;

    internal interface ITasksUpdateProcessor : IUpdateProcessorBase<Model.Task, Data.Model.Task>
    {
        IList<Folder> ProcessFolderUpdates(IList<ModelUpdatedPayload<Data.Model.Task>> modelUpdatedPayloads);

        TasksUpdateProcessor.TasksMovedResult ProcessTasksMovedFolders(IList<ModelUpdatedPayload<Data.Model.Task>> modelUpdatedPayloads);

        IDictionary<Folder, IList<Model.Task>> ProcessTasksAddedToFolder(IList<Data.Model.Task> tasksAdded);
    }
}
