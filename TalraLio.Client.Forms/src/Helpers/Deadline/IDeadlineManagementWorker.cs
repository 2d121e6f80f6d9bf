/*
 * Declares the operations a deadline management worker exposes: preparing for a new or existing
 * task, receiving the task and work type, validating against a status, saving, closing and
 * reporting delivery.
 */
namespace TalraLio.Client.Forms.Helpers.Deadline
{
    using TalraLio.Client.API.Model;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Models;

    public interface IDeadlineManagementWorker
    {
        void Prepare(bool isNewTask);

        void Disable();

        void SetTask(ITaskViewModel taskViewModel);

        void WorkTypeSelected(WorkTypeFormFieldOption worktypeOption);

        bool Validate(Status selectedStatus);

        void Save();

        void Close();

        bool TaskDelivered { get; }
    }
}
