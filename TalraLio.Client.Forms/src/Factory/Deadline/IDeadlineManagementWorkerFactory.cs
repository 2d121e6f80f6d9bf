/*
 * Contract for creating a deadline management worker bound to a given form field registry.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using TalraLio.Client.Forms.Helpers;
    using TalraLio.Client.Forms.Helpers.Deadline;

    public interface IDeadlineManagementWorkerFactory
    {
        IDeadlineManagementWorker Create(IFormFieldRegistry formFieldRegistry);
    }
}
