/*
 * Declares getting URL strings for creating a task of a given type, the task list, search, preview
 * and editing.
 */
namespace TalraLio.Module.Tasks
{
    using TalraLio.Client.API.Model;
    using TalraLio.NetCommon;

    public interface IUrlProvider
    {
        string GetTaskCreationUrl(TaskType taskType);

        string GetTaskListUrl();

        string GetTaskSearchUrl();

        string GetTaskPreviewUrl(Task task);

        string GetTaskEditUrl(Task task, bool splitTask);
    }
}
