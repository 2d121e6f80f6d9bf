/*
 * Raises a stored task file's version by one and switches its action to Rename when it is NoPut,
 * saving the change in its own unit of work.
 */
using System;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers
{
    internal class TaskFileWorker : ITaskFileWorker
    {
        private readonly IUnitOfWorkProvider _uowProvider;

        public TaskFileWorker(IUnitOfWorkProvider uowProvider)
        {
            _ = uowProvider ?? throw new ArgumentNullException(nameof(uowProvider));

            _uowProvider = uowProvider;
        }

        public void IncreaseVersionAndMarkForUpdate(Guid taskFileId)
        {
            using (var uow = _uowProvider.GetUnitOfWork(true, false))
            {
                var taskFileRepo = uow.GetRepository<TaskFile>();
                var taskFile = taskFileRepo.GetById(taskFileId);

                if (taskFile == null)
                {
                    // An unknown id raises ApiException before anything is changed.
                    throw new ApiException($"Task file with id {taskFileId} does not exist.");
                }

                taskFile.Version++;
                // Only NoPut is replaced; any other action is kept. Example: Version 3 with NoPut
                // becomes Version 4 with Rename, while Version 3 with Rename becomes 4, still
                // Rename.
                taskFile.Action = taskFile.Action == FilePutAction.NoPut ? FilePutAction.Rename : taskFile.Action;

                taskFileRepo.Update(taskFile);
                uow.Save();
            }
        }
    }
}
