/*
 * Creates the task view-model for an API task. It chooses the draft-specific type when the task's
 * status id equals the draft state, and the general type otherwise. The task and user-right
 * services are fetched once from the session at construction. Those services, together with the
 * injected formatter and deadline builder, are shared by every view-model this factory creates.
 */
using System;

using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Models.Deadline;

namespace TalraLio.Client.Models.Helpers
{
    public class TaskViewModelFactory : ITaskViewModelFactory
    {
        #region Member

        private readonly ITaskService _taskService;
        private readonly IUserRightService _userRightService;
        private readonly ITaskPropertiesFormatHelper _taskPropertiesFormatter;
        private readonly IDeadlineStateViewModelBuilder _deadlineStateViewModelBuilder;

        #endregion

        #region Construction

        public TaskViewModelFactory(ISession session, ITaskPropertiesFormatHelper taskPropertiesFormatHelper, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder)
        {
            _taskService = session.GetService<ITaskService>();
            _userRightService = session.GetService<IUserRightService>();
            _taskPropertiesFormatter = taskPropertiesFormatHelper;
            _deadlineStateViewModelBuilder = deadlineStateViewModelBuilder;

        }
        #endregion

        #region Methods

        public ITaskViewModel Create(Task task, TaskOptions taskOptions)
        {
            if (task == null)
            {
                // Only task is checked; taskOptions is passed on unchecked.
                throw new ArgumentNullException("task");
            }

            // The cast on the first branch gives the conditional expression a common interface
            // type, so both concrete classes can be returned from it.
            return task.Status.Id == NetCommon.PelriRo.DictationState.Draft
                       ? (ITaskViewModel)new DraftTaskViewModel(task, taskOptions, _taskService, _taskPropertiesFormatter, _deadlineStateViewModelBuilder, _userRightService)
                       : new TaskViewModel(task, taskOptions, _taskService, _taskPropertiesFormatter, _deadlineStateViewModelBuilder, _userRightService);
        }
        #endregion
    }
}
