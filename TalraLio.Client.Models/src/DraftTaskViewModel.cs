/*
 * Wraps a task that must already have the PelriRo.DictationState.Draft status and lets the caller
 * switch it to the send status.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Models.Helpers;
using TalraLio.NetCommon;

namespace TalraLio.Client.Models
{
    public class DraftTaskViewModel : TaskViewModel, IDraftTaskViewModel
    {
        public bool SendOnClose { get; set; }

        public DraftTaskViewModel(Task task, TaskOptions taskOptions, ITaskService taskService, ITaskPropertiesFormatHelper taskPropertiesFormatHelper, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder, IUserRightService userRightService)
            : base(task, taskOptions, taskService, taskPropertiesFormatHelper, deadlineStateViewModelBuilder, userRightService)
        {
            // The constructor rejects any task whose status id is not Draft, so every instance
            // starts out wrapping a draft.
            if (task.Status.Id != PelriRo.DictationState.Draft)
            {
                throw new ArgumentException("task");
            }
        }

        public void Send()
        {
            // Send resets the task's position to zero and changes its status id in place. It calls
            // no service.
            _task.Position = 0;
            _task.Status.Id = PelriRo.DictationState.Send;
        }
    }
}
