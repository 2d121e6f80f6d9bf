/*
 * Builds replication jobs from local tasks marked DoCommit whose SyncStatus is InProgress, oldest
 * Timestamp first. Each task becomes one UpdateTaskJob carrying its Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TaskModel = TalraLio.Client.API.Data.Model.Task;

namespace TalraLio.Client.API.Replication.JobHandling
{
    internal class TaskJobRetriever : IJobRetriever
    {
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        
        public TaskJobRetriever(IUnitOfWorkProvider unitOfWorkProvider)
        {
            if (unitOfWorkProvider == null)
                throw new ArgumentNullException("unitOfWorkProvider");

            _unitOfWorkProvider = unitOfWorkProvider;
        }

        public IEnumerable<Job> GetPendingJobs()
        {
            var jobs = new List<Job>();

            // Task files are read inside this using block, while the unit of work is still open.
            using (IUnitOfWork unitOfWork = _unitOfWorkProvider.GetUnitOfWork())
            {
                var repo = unitOfWork.GetRepository<TaskModel>();

                TaskModel[] tasks = repo.GetAll()
                    .Where(x => x.DoCommit)
                    .Where(x => x.SyncStatus == TaskSyncState.InProgress)
                    .OrderBy(x => x.Timestamp)
                    .Select(y => y)
                    .ToArray();

                foreach (TaskModel task in tasks)
                {
                    // A task gets High priority when any of its files is audio, or has auxiliary
                    // data typed audio or editor ink, and still has a transfer action other than
                    // None. A task whose only audio file has action None gets Low.
                    var priorityJob = task.Files.Any(x =>
                        (x.Type == TaskFileType.Audio ||
                         x.AuxFileData?.Type == TaskFileType.Audio ||
                         x.AuxFileData?.Type == TaskFileType.EditorInkFile) &&
                        x.Action != TaskFileTransferAction.None);

                    jobs.Add(new UpdateTaskJob {Id = task.Id, Priority = priorityJob ? JobPriority.High : JobPriority.Low});
                }
            }

            return jobs;
        }
    }
}
