/*
 * Deletes files queued for cleanup. MarkFileForDeletion stores a path, relative to the dictation
 * root, as a HousekeepingFile row. Process later walks all rows, deletes each file under the root
 * path and removes its row once the file is gone. The lock keeps two Process runs from walking the
 * rows at the same time.
 */
using System;
using System.Threading;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.HouseKeeping
{
    internal class FileHouseKeeper : IHouseKeeping, IFileHouseKeeper
    {
        private readonly IUnitOfWorkProvider _uowProvider;
        private readonly IFileAccessor _fileAccessor;
        private readonly ILogger _logger;
        private readonly IDictationPathHelper _dictationPathHelper;

        private readonly object _lock = new object();

        public FileHouseKeeper(IUnitOfWorkProvider uowProvider, IFileAccessor fileAccessor, ILogger logger, IDictationPathHelper dictationPathHelper)
        {
            _uowProvider = uowProvider;
            _fileAccessor = fileAccessor;
            _logger = logger;
            _dictationPathHelper = dictationPathHelper;
        }

        public bool IsReady => true;

        public void Process(CancellationToken cancellationToken)
        {
            string rootpath = _dictationPathHelper.GetRootPath();

            lock (_lock)
            {
                using (IUnitOfWork unitOfWork = _uowProvider.GetUnitOfWork(true))
                {
                    var repo = unitOfWork.GetRepository<HousekeepingFile>();
                    var filesToDelete = repo.GetAll();

                    foreach (var file in filesToDelete)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Saving after each file keeps rows already handled removed even if
                        // cancellation stops the loop later; a failed delete leaves its row for
                        // the next run.
                        if (TryDeleteFile(file, rootpath))
                        {
                            repo.Delete(file);
                            unitOfWork.Save();
                        }
                    }
                }
            }
        }

        public void MarkFileForDeletion(string filePath)
        {
            using (IUnitOfWork unitOfWork = _uowProvider.GetUnitOfWork(true))
            {
                var repo = unitOfWork.GetRepository<HousekeepingFile>();
                // A new Guid gives every request its own row, so the same path can be queued more
                // than once.
                repo.Add(new HousekeepingFile{FilePath = filePath, Id = Guid.NewGuid()});
                unitOfWork.Save();
            }
        }

        /// <summary>
        /// Returns true when the file no longer exists, whether it was deleted now or was already
        /// missing. It returns false only when Delete threw, after logging the relative path.
        /// </summary>
        private bool TryDeleteFile(HousekeepingFile file, string rootPath)
        {
            string filePath = System.IO.Path.Combine(rootPath, file.FilePath);

            if (_fileAccessor.Exists(filePath))
            {
                try
                {
                    _fileAccessor.Delete(filePath);
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"An Error occured while trying to delete file which was marked for housekeeping. File location: {file.FilePath}");
                    return false;
                }
            }

            return true;
        }
    }
}
