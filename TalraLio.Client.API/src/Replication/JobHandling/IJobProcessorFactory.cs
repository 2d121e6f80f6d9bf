/*
 * Creates job processors, each handling UpdateTaskJob work through Process.
 */
namespace TalraLio.Client.API.Replication.JobHandling
{
    internal interface IJobProcessorFactory
    {
        IJobProcessor Create();
    }
}
