/*
 * Restores dictation tasks that the task service reports as needing recovery, but only for users
 * holding the FeeEarners group right. For each dictation task that has a dictation file, it copies
 * any leftover copy from the temp folder back over the task's file. It then reads the file's
 * duration through the wave stream provider, using the conversion worker's security info, and
 * saves the task with the new length via Update then Commit. A failing task is logged and reported
 * without stopping the rest. One information notification is published if any task was saved.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    using System;
    using System.IO;
    using System.Linq;
    using TalraLio.Audio.Container.Selmeria.Interfaces;
    using TalraLio.Audio.Container.Selmeria.Models;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Common.Wrappers;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Events;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interaction.Models;
    using TalraLio.Client.Common.Infrastructure.Properties;
    using Microsoft.Practices.Prism.PubSubEvents;
    using NetCommon;
    using Resources = Recorder.Properties.Resources;

    public class DictationRecoveryHelper : IDictationRecoveryHelper
    {
        private readonly IUserRightService _userRightService;
        private readonly IAudioConversionWorker _audioConversionWorker;
        private readonly ITaskService _taskService;
        private readonly IWaveStreamProvider _waveStreamProvider;
        private readonly ILoggerService _loggerService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IErrorDispatcher _notificationDispatcher;
        private readonly IFileAccessor _fileAccessor;
        private readonly TalraLio.Common.Devices.Accessors.IDirectoryWrapper _directoryWrapper;

        private const string TempDirectoryName = "temp";

        public DictationRecoveryHelper(
            ISession session,
            IEventAggregator eventAggregator,
            IErrorDispatcher notificationDispatcher,
            IWaveStreamProvider waveStreamProvider,
            IFileAccessor fileAccessor,
            TalraLio.Common.Devices.Accessors.IDirectoryWrapper directoryWrapper,
            IAudioConversionWorker audioConversionWorker)
        {
            _taskService = session.GetService<ITaskService>();
            _loggerService = session.GetService<ILoggerService>();
            _userRightService = session.GetService<IUserRightService>();
            _audioConversionWorker = audioConversionWorker;
            _eventAggregator = eventAggregator;
            _notificationDispatcher = notificationDispatcher;
            _waveStreamProvider = waveStreamProvider;
            _fileAccessor = fileAccessor;
            _directoryWrapper = directoryWrapper;
        }

        public void CheckForDictationsRequiringRecovery()
        {
            // Users without this right get no recovery and no notification; the method returns
            // before the task service is queried.
            if (!_userRightService.UserHasRight(PelriRo.GroupMembershipRights.FeeEarners))
            {
                return;
            }

            // Set once any task is saved and never reset, so a single success publishes the
            // notification at the end even if other tasks fail.
            var recoveredTaskSucceeded = false;
            try
            {
                // Only dictation tasks carrying at least one dictation-type file are kept, which
                // guarantees that the First call inside the loop finds a match.
                var tasksRequiringRecovery = _taskService.GetTasksRequiringRecovery()
                    .Where(x => x.TaskType == (int)TaskType.DictationTask &&
                        x.Files.Any(y => y.Type == TaskFileType.Dictation))
                    .ToList();

                if (tasksRequiringRecovery.Any())
                {
                    // Read once and reused for every task, since the same security info is passed
                    // when opening each recovered file to measure it.
                    SecurityInfo securityInfo = _audioConversionWorker.SecurityInfo;
                    foreach (var taskPendingRecovery in tasksRequiringRecovery)
                    {
                        // Per-task try block: a failure on one task is logged and dispatched, and
                        // the loop moves on to the next task.
                        try
                        {
                            var taskReference = taskPendingRecovery.Files.First(x => x.Type == TaskFileType.Dictation);
                            // Runs before the length is read, so the duration comes from the
                            // restored copy when a temp file existed; without one, the current
                            // file is measured as it is.
                            RecoverFileFromTemp(taskReference.FilePath);
                            taskPendingRecovery.Length = GetFileLength(taskReference.FilePath, securityInfo);
                            taskPendingRecovery.OpenLocally = false;

                            // Update then Commit persist the new Length and OpenLocally together;
                            // recoveredTaskSucceeded is set only when both calls return without
                            // throwing.
                            _taskService.Update(taskPendingRecovery);
                            _taskService.Commit(taskPendingRecovery);
                            recoveredTaskSucceeded = true;
                        }
                        catch (Exception e)
                        {
                            _loggerService.Error(e);
                            _notificationDispatcher.DispatchTaskError(TaskAction.Recover, null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only by failures outside the per-task block, such as the query or
                // reading SecurityInfo, because the inner catch handles everything thrown in the
                // loop; no task has been saved at that point, so no notification follows.
                _loggerService.Error(e);
                _notificationDispatcher.DispatchTaskError(TaskAction.Recover, null);
            }

            if (recoveredTaskSucceeded)
            {
                _eventAggregator.GetEvent<NotificationEvent>().Publish(
                    new DetailedNotification
                    {
                        Title = TalraLio.Client.Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                        Caption = Resources.RecoveredDictationCaption,
                        Content = Resources.RecoveredDictationMessage,
                        MessageType = MessageType.Information,
                    });
            }
        }

        /// <summary>
        /// Opens the file, wraps it in a wave reader given the security info, and converts
        /// TotalTime with truncation; e.g. 12.37 s gives 123.7, cast to 123. Both streams are
        /// disposed before returning.
        /// </summary>
        private int GetFileLength(string filePath, SecurityInfo securityInfo)
        {
            using (var stream = _fileAccessor.OpenRead(filePath))
            {
                using (var wavReader = _waveStreamProvider.OpenRead(stream, securityInfo))
                {
                    return (int)(wavReader.TotalTime.TotalSeconds * 10); // 1 second is made up of 10 x 100ms. For dictations, length is displayed in 100ms
                }
            }
        }

        /// <summary>
        /// The temp copy lives in a "temp" folder beside the dictation, e.g. dictations\temp\a.selmeria
        /// for dictations\a.selmeria.
        /// </summary>
        private void RecoverFileFromTemp(string filePath)
        {
            // Get the task file path e.g. dictations, that contains a temp folder
            var directoryPath = _directoryWrapper.GetParent(filePath).ToString();
            // Only the file name is kept, so the temp path reuses the original name inside the
            // temp subfolder.
            var fileName = _fileAccessor.GetFileName(filePath);

            // combine the parent directory path, with the temp folder and the file name
            var tempFilePath = Path.Combine(directoryPath, TempDirectoryName, fileName);

            // if the temp folder contains the file requiring recovery, copy into place of the corrupted file and remove from temp
            if (_fileAccessor.Exists(tempFilePath))
            {
                // Copy overwrites the existing file, and the temp copy is deleted only after the
                // copy returns; if the copy throws, the temp file stays in place and the exception
                // reaches the per-task catch.
                _fileAccessor.Copy(tempFilePath, filePath, true);
                _fileAccessor.Delete(tempFilePath);
            }
        }
    }
}
