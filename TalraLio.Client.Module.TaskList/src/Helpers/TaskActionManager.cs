using System;
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.Core;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class TaskActionManager : ITaskActionManager
    {
        private readonly ILoggerService _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskActionManager"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public TaskActionManager(ISession session)
        {
            _logger = session.GetService<ILoggerService>();
        }

        /// <summary>
        /// Actions the tasks.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="actionHelper">The action helper.</param>
        /// <returns></returns>
        public IDictionary<Task, ErrorCode?> ActionTasks(IList<Task> tasks, IActionHelper actionHelper)
        {
            var taskErrors = new Dictionary<Task, ErrorCode?>();
            foreach (var item in tasks)
            {
                var error = ActionTask(item, actionHelper);
                if (error != null)
                {
                    taskErrors.Add(item, error);
                }
            }
            return taskErrors;
        }

        /// <summary>
        /// Actions the task.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="actionHelper">The action helper.</param>
        /// <returns></returns>
        public ErrorCode? ActionTasks(IList<Task> tasks, IMultiActionHelper actionHelper)
        {
            if (actionHelper == null)
            {
                throw new ArgumentNullException("actionHelper");
            }

            return actionHelper.Action(tasks);
        }

        /// <summary>
        /// Actions the task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="actionHelper">The action helper.</param>
        /// <returns></returns>
        public ErrorCode? ActionTask(Task task, IActionHelper actionHelper)
        {
            ErrorCode? errorCode = null;
            try
            {
                errorCode = actionHelper.Action(task);
            }
            catch (ApiException ex)
            {
                errorCode = ex.ErrorCode;
                _logger.Error(ex);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                errorCode = ErrorCode.UnknownError;
            }

            return errorCode;
        }

        /// <summary>
        /// Action the tasks and collects their exceptions.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="actionHelper">The action helper.</param>
        public IList<ApiException> ActionTasksEx(IList<Task> tasks, IActionHelper actionHelper)
        {
            if (actionHelper == null)
            {
                throw new ArgumentNullException("actionHelper");
            }

            var apiErrors = new List<ApiException>();
            foreach (var item in tasks)
            {
                try
                {
                    actionHelper.Action(item);
                }
                catch (ApiException e)
                {
                    apiErrors.Add(e);
                }
            }

            return apiErrors;
        }
    }
}
