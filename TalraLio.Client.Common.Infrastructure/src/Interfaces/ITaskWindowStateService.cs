namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Interface for the service for task window state.
    /// </summary>
    public interface ITaskWindowStateService
    {
        /// <summary>
        /// Gets a value for notifying the relevant task window that there is an new active task.
        /// </summary>
        /// <returns>True if we are able to notify the relevant task widow.</returns>
        bool NotifyActiveTask();

        /// <summary>
        /// Gets a value for determining task windows open or not.
        /// </summary>
        /// <returns>True if the task window is open.</returns>
        bool IsTaskOpen();

        /// <summary>
        /// Gets a value for showing the active task on a task window.
        /// </summary>
        /// <returns>True if we are able show the relevant task window.</returns>
        bool ShowActiveTask();
    }
}
