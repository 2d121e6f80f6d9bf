/*
 * Drives the audio side of splitting a voice task through events. RecordingInitialisedEvent stores
 * the recording's security object, clears any remembered password and loads site data once.
 * PrepareAudioForSplitEvent copies the task's file into the user's working directory, picks the
 * codec and extracts a WAV, either at once or through a password callback carried by
 * PasswordRequiredForSplitEvent; a successful extraction publishes AudioReadyForSplitEvent.
 * ConvertSplitToSelmeria is then called for each split WAV and reuses the codec, password and site
 * data stored by those earlier steps, so it depends on them having run first.
 * SplitVoiceTaskCompletedEvent, whether it is published here on failure or elsewhere, deletes the
 * copied file.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter.Extensions;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Constants;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.Core;
using TalraLio.Interop2;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Linq;
using IFileAccessor = TalraLio.Client.API.Common.Wrappers.IFileAccessor;
using SiteData = TalraLio.Client.API.Model.SiteData;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Prepares a recording for splitting: copies its SELMERIA to the working directory, extracts a WAV
    /// (asking for a password when needed), then converts each split WAV back into a new task.
    /// </summary>
    public class SplitImportHelper : ISplitImportHelper
    {
        private readonly IAudioConversionWorker _audioConversionWorker;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly ITaskService _taskService;
        private readonly IFileAccessor _fileAccessor;
        private readonly ILoggerService _logger;
        private readonly IUserService _userService;
        /// <summary>
        /// Cached result of the configuration-client query. It stays null until a query succeeds.
        /// </summary>
        private bool? _isClientConfiguration;
        private readonly ISession _session;
        private readonly IAudioSettingsService _audioSettingsService;
        private readonly ICommsProtocolFactory _commsProtocolFactory;
        private readonly IMarshalUtilities _marshaller;
        private readonly IEventAggregator _eventAggregator;
        private readonly IVoiceTaskPasswordHelper _voiceTaskPasswordHelper;
        /// <summary>
        /// Set only by the password callback after a successful check, and reset on each new
        /// recording. It is used both to extract the WAV and to protect the split files.
        /// </summary>
        private string _password;
        private ISecurity _audioSecurity;
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Fetched on the first RecordingInitialisedEvent and kept for the object's lifetime. Its
        /// site id and encryption mode are used when protecting split files.
        /// </summary>
        private SiteData _siteData;
        /// <summary>
        /// Codec name chosen by SetAudioQuality during preparation and reused for extraction and
        /// for every split conversion.
        /// </summary>
        private string _audioFormat;
        /// <summary>
        /// Holds the copied SELMERIA until the split-completed event deletes it.
        /// </summary>
        private string _workingDirectoryFilePath = string.Empty;

        /// <summary>
        /// Used by ConvertSelmeriaFileFormatPathToWav to turn the copied file's path into the WAV
        /// export path.
        /// </summary>
        public const string SelmeriaFileFormatExtension = "selmeria";
        public const string WavFileFormatExtension = "wav";

        public SplitImportHelper(ISession session, IEventAggregator eventAggregator, IAudioConversionWorker audioConversionWorker, IFileAccessor fileAccessor, IErrorDispatcher errorDispatcher, ICommsProtocolFactory commsProtocolFactory, IMarshalUtilities marshaller, IVoiceTaskPasswordHelper voiceTaskPasswordHelper)
        {
            // Services are resolved from the session once, here, and the event subscriptions made
            // next last for the object's lifetime.
            _session = session;
            _audioConversionWorker = audioConversionWorker;
            _errorDispatcher = errorDispatcher;
            _fileAccessor = fileAccessor;
            _commsProtocolFactory = commsProtocolFactory;
            _marshaller = marshaller;
            _voiceTaskPasswordHelper = voiceTaskPasswordHelper;
            _taskService = session.GetService<ITaskService>();
            _userService = session.GetService<IUserService>();
            _audioSettingsService = _session.GetService<IAudioSettingsService>();
            _logger = session.GetService<ILoggerService>();
            _securityService = session.GetService<ISecurityService>();
            _eventAggregator = eventAggregator;
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<RecordingInitialisedEvent>().Subscribe(OnRecordingInitialised);
            _eventAggregator.GetEvent<PrepareAudioForSplitEvent>().Subscribe(OnPrepareAudioForSplitEvent);
            _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>().Subscribe(DeleteWorkingFile);
        }

        private void OnRecordingInitialised(RecordingInitialisedEventArgs args)
        {
            // A new recording forgets the previous password, so the password of an earlier
            // recording is not applied to this recording's splits.
            _password = null;
            _audioSecurity = args.Recording;
            if (_siteData == null)
            {
                _siteData = _securityService.GetSiteData();
            }
        }

        private void OnPrepareAudioForSplitEvent(PrepareAudioForSplitEventArgs args)
        {
            try
            {
                // The copy writes the target path into the field even when it fails. The
                // completion event published on failure therefore still lets DeleteWorkingFile
                // remove any file at that path.
                if (CopyAudioFileToWorkingDirectory(GetBhFilePath(args.Task), out _workingDirectoryFilePath))
                {
                    SetAudioQuality();

                    var exportFilePath = ConvertSelmeriaFileFormatPathToWav(_workingDirectoryFilePath);

                    // Protected audio is not extracted here. The callback runs later with the
                    // user's input and extracts only when the password checks out, and failures on
                    // that path are not published as a completion here.
                    if (_audioSecurity != null && _audioSecurity.IsPasswordProtected)
                    {
                        _eventAggregator.GetEvent<PasswordRequiredForSplitEvent>().Publish(new PasswordRequiredForSplitEventArgs
                        {
                            Task = args.Task,
                            ValidationCallback = BuildExtractWavFromSelmeriaWithPasswordFunc(args.Task, _workingDirectoryFilePath, exportFilePath)
                        });
                    }
                    else
                    {
                        if (!ExtractWavFromSelmeria(args.Task, _workingDirectoryFilePath, exportFilePath))
                        {
                            PublishSplitCompletedEvent(false);
                        }
                    }
                }
                else
                {
                    // A failed copy, like a missing task file, ends in the catch below, which
                    // publishes an unsuccessful completion; the copy failure has already
                    // dispatched its own error.
                    throw new Exception();
                }
            }
            catch
            {
                PublishSplitCompletedEvent(false);
            }
        }

        private void PublishSplitCompletedEvent(bool success)
        {
            _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>().Publish(new SplitVoiceTaskCompletedEventArgs
            {
                Success = success
            });
        }

        private string GetBhFilePath(ITaskViewModel task)
        {
            // Takes the first file of type Task. If there is none, or its path is blank, an
            // InvalidOperationException is thrown, which the caller turns into an unsuccessful
            // completion.
            var file = task.Files.FirstOrDefault(x => x.Type == TaskFileType.Task);
            if (file == null)
            {
                throw new InvalidOperationException();
            }
            if (string.IsNullOrWhiteSpace(file.FilePath))
            {
                throw new InvalidOperationException();
            }

            return file.FilePath;
        }

        /// <summary>
        /// Returns null on any failure after dispatching an error. Both the input WAV and the
        /// output SELMERIA are deleted in every case.
        /// </summary>
        public Task ConvertSplitToSelmeria(Guid splitTaskId, string filePath, Guid? originalAuthor)
        {
            Task convertedTask = null;
            var selmeriaFileName = string.Empty;

            try
            {
                var audioConversationResult = _audioConversionWorker.ConvertToSelmeria(filePath, _audioFormat, _password, true);
                selmeriaFileName = audioConversationResult.OutputFilePath;

                // The split file is protected with the remembered password only when one exists;
                // without a password, the output is left as converted.
                if(audioConversationResult.Result == ConversionResult.PasswordProtect && !string.IsNullOrEmpty(_password))
                {
                    _voiceTaskPasswordHelper.PasswordProtectFile(selmeriaFileName, _password, _siteData.SiteId, _siteData.EncryptionMode);
                }

                // Only PasswordProtect leads to a task. NotEnoughMemory is reported as
                // InvalidFileFormat and every other result as EncodingError, both for FileSplit,
                // and null is then returned.
                switch (audioConversationResult.Result)
                {
                    case ConversionResult.PasswordProtect:
                        var dictationLength = audioConversationResult.AudioLengthInTenths();
                        // Masks the Protected flag out of the level, so confidential is true
                        // whenever that bit is set, whatever other bits are present.
                        var confidential = (_audioConversionWorker.GetProtectionLevel(selmeriaFileName) & AudioProtectionLevels.Protected) == AudioProtectionLevels.Protected;
                        convertedTask = CreateSplitTask(splitTaskId, selmeriaFileName, dictationLength, originalAuthor, confidential);
                        break;
                    case ConversionResult.NotEnoughMemory:
                        _errorDispatcher.DispatchTaskError(null, ErrorCode.InvalidFileFormat, TaskAction.FileSplit);
                        break;
                    default:
                        _errorDispatcher.DispatchTaskError(null, ErrorCode.EncodingError, TaskAction.FileSplit);
                        break;
                }
            }
            catch (ClientException ex)
            {
                _errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.FileSplit);
            }
            catch (ApiException ex)
            {
                _errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.FileSplit, null, ex);
            }
            catch
            {
                _errorDispatcher.DispatchTaskError(TaskAction.FileSplit);
            }
            finally
            {
                // Deletion is attempted after success and failure alike, so CreateSplitTask must
                // have finished with the SELMERIA file before this point.
                DeleteWorkingFiles(filePath, selmeriaFileName);
            }

            return convertedTask;
        }

        private Task CreateSplitTask(Guid splitTaskId, string selmeriaFileName, int dictationLength, Guid? originalAuthor, bool confidential)
        {
            TaskOptions taskOptions;

            // The split id and original author go into the creation parameters; source, length and
            // confidentiality are set afterwards and saved with Update.
            var task = _taskService.Create(TaskType.Voice, out taskOptions, new TaskParameters
            {
                SubstituteAudioFilePath = selmeriaFileName,
                CreateOnBehalfOf = originalAuthor,
                SplitTaskId = splitTaskId
            });

            task.Source = (int)DictationSource.Hub;
            task.Length = dictationLength;
            task.Confidential = confidential;
            _taskService.Update(task);

            return task;
        }

        private void DeleteWorkingFiles(string filePath, string selmeriaFileName)
        {
            // Each deletion has its own try, so a failure on the WAV does not stop removal of the
            // SELMERIA. Errors are logged, not rethrown.
            try
            {
                if (_fileAccessor.Exists(filePath))
                {
                    _fileAccessor.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("Failed to remove temp file to be converted on split: {0}", filePath));
            }

            try
            {
                if (_fileAccessor.Exists(selmeriaFileName))
                {
                    _fileAccessor.Delete(selmeriaFileName);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("Failed to remove temp SELMERIA file on split: {0}", selmeriaFileName));
            }
        }

        private bool CopyAudioFileToWorkingDirectory(string filePath, out string workingDirectoryFilePath)
        {
            // A random prefix keeps copies of the same file name from colliding, e.g. "x1y2.abc"
            // plus "rec.selmeria" gives "x1y2.abcrec.selmeria".
            var fileNameWithRandomId = _fileAccessor.GetRandomFileName() + _fileAccessor.GetFileName(filePath);
            // The working directory is looked up from the signed-in user's name on every copy.
            var workingDirectoryPath = _userService.GetWorkingDirectoryPath(_session.SessionInfo.UserInfo.UserName);
            // The out value is assigned before the copy is attempted, so callers get the intended
            // path even when this method returns false.
            workingDirectoryFilePath = System.IO.Path.Combine(workingDirectoryPath, fileNameWithRandomId);
            try
            {
                _fileAccessor.Copy(filePath, workingDirectoryFilePath);
            }
            catch (Exception)
            {
                // A copy failure is reported as EncodingError for FileSplit, and the method
                // returns false instead of throwing.
                _errorDispatcher.DispatchTaskError(null, ErrorCode.EncodingError, TaskAction.FileSplit);
                return false;
            }
            return true;
        }

        private void SetAudioQuality()
        {
            // The flag is inverted: a configuration client passes false and any other client
            // passes true. If the query failed, the default of true makes this argument false.
            var codecName = _audioSettingsService.GetCodecName(!IsRunningClientConfiguration());
            _audioFormat = codecName;
        }

        private bool IsRunningClientConfiguration()
        {
            if (!_isClientConfiguration.HasValue)
            {
                IBHCommsProtocol commsProtocol = null;
                try
                {
                    int isConfigurationClient;
                    commsProtocol = _commsProtocolFactory.Create();
                    // Only a reported value of 1 counts as a configuration client; any other value
                    // caches false.
                    commsProtocol.IsConfigurationClient(out isConfigurationClient);
                    _isClientConfiguration = (isConfigurationClient == 1);
                }
                catch
                {
                }
                finally
                {
                    // The protocol object is handed back through the marshaller whether or not the
                    // query succeeded.
                    if (commsProtocol != null)
                    {
                        _marshaller.ReleaseObject(commsProtocol);
                    }
                }
            }
            // After a failed query nothing is cached, so this call returns true and the next call
            // queries again.
            return _isClientConfiguration ?? true;
        }

        private string ConvertSelmeriaFileFormatPathToWav(string originalPath)
        {
            // Lower-cases the whole path and replaces every "selmeria" in it, not just the extension,
            // e.g. "C:\SELMERIA\A.selmeria" becomes "c:\wav\a.wav".
            return originalPath.ToLower().Replace(SelmeriaFileFormatExtension, WavFileFormatExtension);
        }

        private bool ExtractWavFromSelmeria(ITaskViewModel task, string sourcePath, string exportPath)
        {
            bool wavExtracted = false;
            try
            {
                // Uses the codec and password held in fields. SetAudioQuality must therefore run
                // first, and a protected file needs the callback to have stored the password.
                _audioConversionWorker.ExtractWavFromSelmeriaFile(sourcePath, exportPath, _audioFormat, _password);
                // Published only after extraction returns without throwing, with the same export
                // path that was passed to the worker.
                _eventAggregator.GetEvent<AudioReadyForSplitEvent>().Publish(new AudioReadyForSplitEventArgs
                {
                    Task = task,
                    WavFilePath = exportPath
                });
                wavExtracted = true;
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by a subscriber of the ready event, is logged
                // and shown as a generic FileSplit error, and false is returned.
                _logger.Error(ex);
                _errorDispatcher.DispatchTaskError(TaskAction.FileSplit);
            }
            return wavExtracted;
        }

        public Func<string, bool> BuildExtractWavFromSelmeriaWithPasswordFunc(ITaskViewModel task, string sourcePath, string exportPath)
        {
            // The closure reads _audioSecurity when it is invoked, not when it is built, so it
            // checks against whichever recording was initialised last. A wrong password returns
            // false and leaves the stored password unchanged.
            return (inputPassword) => {

                if (_audioSecurity.CheckPassword(inputPassword))
                {
                    _password = inputPassword;
                    return ExtractWavFromSelmeria(task, sourcePath, exportPath);
                }
                return false;
            };
        }

        private void DeleteWorkingFile(SplitVoiceTaskCompletedEventArgs splitVoiceTaskCompletedEventArgs)
        {
            try
            {
                // Runs on every completion event, successful or not. The field is not reset, so a
                // later event finds the file already gone and does nothing.
                if (!string.IsNullOrEmpty(_workingDirectoryFilePath) && _fileAccessor.Exists(_workingDirectoryFilePath))
                {
                    _fileAccessor.Delete(_workingDirectoryFilePath);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to remove temp selmeria file that was split: " + _workingDirectoryFilePath);
            }
        }
    }
}
