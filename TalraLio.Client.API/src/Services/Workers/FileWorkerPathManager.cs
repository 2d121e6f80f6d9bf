/*
 * Maps task files to paths under a root directory, and keeps each task file's stored relative path
 * and version in the local database in step with the files on disk. The root is read once from the
 * path helper in the constructor. GetFilepath loads the file record, picks a relative path from
 * its type, saves that path with the given version, and returns it joined to the root.
 * UpdateFilePath strips the root off a full path, stores the result, and then deletes the file at
 * the previously stored path. GetAbsoluteAuxFilePath only builds a path and does not touch the
 * database.
 */
using System;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Logging;
using TalraLio.Core;

namespace TalraLio.Client.API.Services.Workers
{
    internal class FileWorkerPathManager : IFileWorkerPathManager
    {
        private readonly IDictationPathHelper _dictationPathHelper;
        private readonly ILogger _logger;
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;

        /// <summary>
        /// Read once at construction, so every path this class builds or strips uses that value.
        /// </summary>
        private readonly string _rootPath;

        public FileWorkerPathManager(IDictationPathHelper dictationPathHelper, ILogger logger,
            IUnitOfWorkProvider unitOfWorkProvider)
        {
            _dictationPathHelper = dictationPathHelper ?? throw new ArgumentNullException(nameof(dictationPathHelper));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _unitOfWorkProvider = unitOfWorkProvider ?? throw new ArgumentNullException(nameof(unitOfWorkProvider));
            _rootPath = _dictationPathHelper.GetRootPath();
        }

        public string GetFilepath(string userName, Guid id, short version)
        {
            // Stays empty when the type is neither Dictation nor Auxiliary, or when an auxiliary
            // file has no AuxFileData. The record's FilePath is then saved as empty, and the
            // method returns just the root, because Path.Combine ignores an empty second part.
            var dictationPath = string.Empty;
            using (var uow = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                var taskFileRepository = uow.GetRepository<Data.Model.TaskFile>();
                var file = taskFileRepository.GetById(id);
                if (file != null)
                {
                    if (file.Type == TaskFileType.Dictation)
                    {
                        dictationPath = _dictationPathHelper.GetDictationFilePath(userName);
                    }
                    else if (file.Type == TaskFileType.Auxiliary)
                    {
                        if (file.AuxFileData != null)
                            dictationPath = _dictationPathHelper.GetAuxiliaryFilePath(userName, file.AuxFileData.Name);
                    }

                    // The stored path is relative to the root. The version is overwritten even
                    // when the path is empty.
                    file.FilePath = dictationPath;
                    file.Version = version;
                    taskFileRepository.Update(file);
                    uow.Save();
                }
                else
                {
                    // An unknown id fails with an ApiException, so callers never get a path for a
                    // record that does not exist.
                    throw new ApiException(ErrorCode.TaskFilesFileIdNotFound, "File not found in local database");
                }

                return System.IO.Path.Combine(_rootPath, dictationPath);
            }
        }

        public string GetAbsoluteAuxFilePath(string userName, string filename)
        {
            return System.IO.Path.Combine(_rootPath, _dictationPathHelper.GetAuxiliaryFilePath(userName, filename));
        }

        public void UpdateFilePath(string filePath, Guid fileId)
        {
            using (var uow = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                var taskFileRepository = uow.GetRepository<Data.Model.TaskFile>();
                var file = taskFileRepository.GetById(fileId);
                var relativePath = String.IsNullOrEmpty(filePath)
                    ? String.Empty
                    : filePath.Replace(_rootPath, String.Empty).TrimStart(System.IO.Path.DirectorySeparatorChar);
                // Nothing is saved or deleted when the record is missing or the path is unchanged,
                // so a file the record still points to is never removed.
                if (file != null && file.FilePath != relativePath)
                {
                    var path = file.FilePath;
                    file.FilePath = relativePath;
                    taskFileRepository.Update(file);
                    uow.Save();

                    try
                    {
                        // Runs only after the new path is saved. A failed delete is logged rather
                        // than thrown, so the database update stands.
                        _dictationPathHelper.DeleteFile(path, false);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "Failed to delete file.\nPath: $" + path);
                    }
                }
            }
        }
    }
}
