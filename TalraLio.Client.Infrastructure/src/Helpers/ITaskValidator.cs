/*
 * Validates a task, alone or against given task options, returning no value.
 */
namespace TalraLio.Client.Infrastructure.Helpers
{
    using TalraLio.Client.API.Model;

    public interface ITaskValidator
    {
        void Validate(Task task);

        void Validate(Task task, TaskOptions taskOptions);
    }
}
