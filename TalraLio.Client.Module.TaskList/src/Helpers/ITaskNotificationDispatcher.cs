/*
 * Covers every kind of task notice the module raises: toasts and alerts for sent, new, split,
 * merged and attachment events, bundled login and folder notices, desktop pop-ups, and error
 * reports.
 */
using TalraLio.Client.API.Model;
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface ITaskNotificationDispatcher
    {
        void DispatchTaskSentToastNotification(Task task, IList<Workflow> workflows);
        void DispatchTaskSentOfflineToastNotification(Task task);
        void DispatchNewTaskToastNotification(Task task);
        void DispatchNewTaskToastAlert(Task task);
        /// <summary>
        /// Bundled notices take a task count and a folder to navigate to instead of individual
        /// tasks, and each Notification method is paired with an Alert method that takes the same
        /// inputs.
        /// </summary>
        void DispatchBundledLoginToastNotification(int count, Folder folderToNavigateTo);
        void DispatchBundledLoginToastAlert(int count, Folder folderToNavigateTo);
        void DispatchBundledFolderToastNotification(IList<Task> tasks, Folder folder);
        void DispatchTaskDesktopNotification(Task task);
        void DispatchTaskDesktopAlert(Task task);
        /// <summary>
        /// Unlike the toast bundles, desktop bundles take a login flag instead of having a separate
        /// login method.
        /// </summary>
        void DispatchBundledDesktopNotification(int count, Folder folderToNavigateTo, bool login);
        void DispatchBundledDesktopAlert(int count, Folder folderToNavigateTo, bool login);
        void DispatchTaskUpdateErrors(TaskErrorEventArgument args);
        void DispatchTaskSplitToastNotification(TaskSplitEventArgument task);
        void DispatchTaskMergedToastNotification(TaskMergeEventArgument task);
        void DispatchNewAttachmentsToastNotification(Task task);
        void DispatchFileUploadErrorsToastNotification(FileUploadErrorEventArgument args);
    }
}
