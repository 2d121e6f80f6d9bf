using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    ///     Represents a custom exception that occurs when validating tasks.
    /// </summary>
    public class TaskValidationException : ClientException
    {
        public bool IsFatal { get; private set; }

        /// <summary>
        /// Non-fatal errors mark problems the caller may continue past, such as a corrected draft
        /// workflow or a defaulted priority.
        /// </summary>
        public TaskValidationException(ErrorCode errorCode, bool isFatal = true)
            : base(errorCode)
        {
            IsFatal = isFatal;
        }
    }

    /// <summary>
    ///     Selective task validations.
    /// </summary>
    public class TaskValidator : ITaskValidator
    {
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;

        public TaskValidator(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            _session = session;
            _userRightService = _session.GetService<IUserRightService>();
        }

        /// <summary>
        ///     Performs basic validation against user rights and tasks lockedby. Throws an exception if validation fails.
        /// </summary>
        /// <param name="task"> The task to be validated </param>
        public void Validate(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            // Status must not be null here; it is dereferenced without a check.
            if (task.Status.Id == PelriRo.DictationState.Deleted)
            {
                // Show error message.
                throw new TaskValidationException(ErrorCode.TaskIsInARecycleBin);
            }

            // Archived tasks skip the rights and lock checks entirely, so they open read-only for
            // anyone.
            if (task.Status.Id == PelriRo.DictationState.Archived)
            {
                return;
            }

            if (task.Author != _session.UserId &&
                !_userRightService.UserHasRight(PelriRo.UserRights.EditOtherUsersTasks))
            {
                throw new TaskValidationException(ErrorCode.UserDoesNotHaveRightsOnTask);
            }

            // A lock by someone else is tolerated only when the current user is the author and the
            // task is complete.
            if (task.LockedBy.HasValue && !(task.LockedBy.Value == _session.UserId ||
                                           (task.Author == _session.UserId &&
                                            task.Status.Id == PelriRo.DictationState.Complete)))
            {
                // someone else has this task open for edit.
                throw new TaskValidationException(ErrorCode.TaskIsLockedOrInUse);
            }

            if (task.Status.Id == PelriRo.DictationState.AwaitingSplit)
            {
                // a task we select for split purposes has completed the split process
                // on another client.
                throw new TaskValidationException(ErrorCode.CantEditTaskAwaitingSplit);
            }
        }

        /// <summary>
        ///     Performs the basic validation and then validates the workflow, workflow step and priority of the task,
        ///     unless the task is archived. Throws TaskValidationException with the corresponding error code if any
        ///     of them is invalid or missing.
        /// </summary>
        /// <param name="task"> The task to be validated. </param>
        /// <param name="taskOptions"> The validation settings </param>
        public void Validate(Task task, TaskOptions taskOptions)
        {
            // The basic checks throw first, so workflow problems are only reported for tasks the
            // user may open.
            Validate(task);

            if (task.Status.Id == PelriRo.DictationState.Archived)
            {
                return;
            }

            if (taskOptions == null)
            {
                throw new ArgumentNullException("taskOptions");
            }

            ErrorCode? errorCode = null;
            bool isFatal = false;

            // For drafts the invalid workflow is replaced with a default, and the error is raised
            // as non-fatal; for other states it is fatal and left unchanged.
            if (!taskOptions.Workflows.Exists(w => w.Id == task.Workflow?.Id))
            {
                if (task.Status.Id == PelriRo.DictationState.Draft)
                {
                    SetDefaultWorkflow(task, taskOptions.Workflows);
                }
                errorCode = ErrorCode.TaskHasAnInvalidWorkflow;
                isFatal = task.Status.Id != PelriRo.DictationState.Draft;
            }

            // Runs only when the workflow exists. Single throws if two options share the workflow
            // Id, and SingleOrDefault throws if a workflow has two steps with the same StepId.
            if (errorCode == null && taskOptions.Workflows.Single(w => w.Id == task.Workflow?.Id).WorkflowSteps.
                                                                         SingleOrDefault(w => w.StepId == task.WorkflowStep) == null)
            {
                if (task.Status.Id == PelriRo.DictationState.Draft)
                {
                    SetDefaultWorkflow(task, taskOptions.Workflows);
                }
                errorCode = ErrorCode.TaskHasAnInvalidWorkflowStep;
                isFatal = task.Status.Id != PelriRo.DictationState.Draft;
            }

            // The priority is always replaced by the single default, even when an earlier workflow
            // error is thrown, so the task leaves corrected. The error is reported only when
            // nothing else was.
            if (!(taskOptions.Priorities.Exists(p => p.Id == task.Priority?.Id)))
            {
                task.Priority = taskOptions.Priorities.Single(q => q.IsDefault);
                if (errorCode == null)
                {
                    errorCode = ErrorCode.PriorityCantBeDetermined;
                    isFatal = false;
                }
            }

            if (errorCode != null)
            {
                throw new TaskValidationException(errorCode.Value, isFatal);
            }
        }

        /// <summary>
        /// Picks the lowest SortOrder workflow that is not the custom-destination workflow, at its
        /// one initial step. It throws if no such workflow exists or the step is not exactly one.
        /// </summary>
        private void SetDefaultWorkflow(Task task, System.Collections.Generic.IList<Workflow> workflows)
        {
            var workflow = workflows.OrderBy(w => w.SortOrder).FirstOrDefault(x => x.Id != WellKnownGuids.CustomDestinationWorkflow);
            task.Workflow = workflow;
            task.WorkflowStep = workflow.WorkflowSteps.Single(w => w.IsInitial).StepId;
        }
    }
}
