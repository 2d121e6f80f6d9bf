/*
 * A job for one task; Accept hands the job to the processor's Process method, typed as
 * UpdateTaskJob.
 */
using TalraLio.Services.Common;
using TalraLio.Client.API.Data.Entity;
using TaskModel = TalraLio.Client.API.Data.Model.Task;
namespace TalraLio.Client.API.Replication.JobHandling
{
    internal class UpdateTaskJob : Job<TaskModel>
    {
        public override void Accept(IJobProcessor processor)
        {
            processor.Process(this);
        }
    }
}
