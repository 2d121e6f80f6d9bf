using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Helpers
{
    /// <summary>
    /// Checks a task, its workflows and its file before an action; throws when one is not valid.
    /// </summary>
    public interface ITaskValidation
    {
        void ValidateTask(Task task);

        void ValidateWorkflows(Task task, ICollection<Workflow> workflows);

        void ValidateWorkflows(ICollection<Workflow> workflows);

        void ValidateFile(Task task);
    }
}
