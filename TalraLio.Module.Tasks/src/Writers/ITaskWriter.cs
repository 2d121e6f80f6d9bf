/*
 * Applies patch operations to a task by string id, returning a result.
 */
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Writers
{
    internal interface ITaskWriter
    {
        OperationResultModel SaveDiscardTaskData(string taskId, PatchModel[] operations);
    }
}
