/*
 * Checks a task and its workflow definitions before use, throwing a ClientException with a
 * specific error code at the first rule that fails. The task-and-collection workflow check first
 * runs the collection-only check. That check needs exactly one workflow with the lowest SortOrder,
 * and that workflow must have an initial step. The task's workflow must then be in the collection,
 * and the task's current step must be one of its steps. The file check lets drafts pass and
 * otherwise needs a dictation file with a non-empty path.
 */
namespace TalraLio.Client.Common.Infrastructure.Interaction.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using API;
    using API.Model;
    using Core;
    using Infrastructure.Helpers;

    public class TaskValidation : ITaskValidation
    {
        public void ValidateTask(Task task)
        {
            if (task == null)
            {
                throw new ClientException(ErrorCode.TaskRequired);
            }
        }

        public void ValidateWorkflows(Task task, ICollection<Workflow> workflows)
        {
            ValidateWorkflows(workflows);

            // This is true only when no workflow shares the task's workflow id, so the First call
            // below always finds a match.
            if (workflows.All(x => task.Workflow.Id != x.Id))
            {
                throw new ClientException(ErrorCode.WorkflowUnavailable);
            }

            ValidateWorkflowSteps(workflows.First(x => task.Workflow.Id == x.Id), task);
        }

        public void ValidateWorkflows(ICollection<Workflow> workflows)
        {
            // A tie on the lowest SortOrder counts as missing definitions: sort orders 1, 1, 2
            // give two lowest entries and throw. This guarantees that Single below finds one
            // workflow.
            if (workflows == null || !workflows.Any() || workflows.Count(x => x.SortOrder == workflows.Min(y => y.SortOrder)) > 1)
            {
                throw new ClientException(ErrorCode.NoWorkflowDefinitions);
            }

            ValidateWorkflowSteps(workflows.Single(x => x.SortOrder == workflows.Min(y => y.SortOrder)));
        }

        /// <summary>
        /// With a task, the task's current step must be among the workflow's steps; without one, at
        /// least one step must be marked initial.
        /// </summary>
        private static void ValidateWorkflowSteps(Workflow workflow, Task task = null)
        {
            if (workflow.WorkflowSteps == null)
            {
                throw new ClientException(ErrorCode.NoWorkflowDefinitionsAvailable);
            }

            if (task != null)
            {
                if (workflow.WorkflowSteps.All(x => task.WorkflowStep != x.StepId))
                {
                    throw new ClientException(ErrorCode.NoWorkflowStepDefinitions);
                }
            }
            else if (!workflow.WorkflowSteps.Any(y => y.IsInitial))
            {
                throw new ClientException(ErrorCode.NoWorkflowDefinitionsAvailable);
            }
        }

        public void ValidateFile(Task task)
        {
            if (task == null)
            {
                throw new ClientException(ErrorCode.IndexRequired);
            }

            // Drafts need no dictation file, so Files is not checked for them.
            if (task.TaskType == TaskTypes.Draft)
            {
                return;
            }

            var file = task.Files.SingleOrDefault(f => f.Type == TaskFileType.Dictation);

            if (file == null || string.IsNullOrEmpty(file.FilePath))
            {
                throw new ClientException(ErrorCode.IndexRequired);
            }
        }
    }
}
