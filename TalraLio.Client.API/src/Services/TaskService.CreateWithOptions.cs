using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.API.Services
{
    internal partial class TaskService
    {
        /// <summary>
        /// Creates the task and returns the options of the user it is created for (the on-behalf-of user
        /// when one is given, else the session's user), the same options Create picks its defaults from.
        /// </summary>
        public Task Create(TaskType type, out TaskOptions taskOptions, ITaskParameters parameters)
        {
            var task = Create(type, parameters);
            var userId = parameters?.CreateOnBehalfOf ?? _sessionInfo.UserInfo.UserId;
            taskOptions = GetTaskOptions(task, userId);
            return task;
        }
    }
}
