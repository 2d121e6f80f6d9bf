using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// The task window manager (TaskManager): opens one task window at a time for new, open and
    /// preview task events. The module registers the same instance as ITaskWindowStateService.
    /// </summary>
    internal interface ITaskManager : ITaskWindowStateService
    {
    }
}
