/*
 * Manages the recorder for one task's voice file and turns low-level recording events into a
 * simple RecorderState plus re-raised events. Load fetches the task and locates the local audio,
 * making a temporary copy for drafts, and creates an IAsyncRecording on it. Playback and record
 * commands are forwarded to that recording and fail until it exists. Save, Discard and Dispose
 * unload the recording and either keep the temporary copy, delete it, or just release resources.
 * The methods share _recording, the file paths and _audioChanged; Save decides whether to write
 * back and bump the file version based on _audioChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Module.Tasks.Helpers.Recorder.EventArgs;
using TalraLio.Module.Tasks.Models;
using TalraLio.NetCommon;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Helpers.Recorder.Implementation
{
    internal sealed class RecorderHelper : IRecorderHelper, IDisposable
    {
        /// <summary>
        /// States missing from this map, such as any besides Play, Stop, FastForward, Rewind and
        /// Record, are ignored by OnRecordingStateChanged.
        /// </summary>
        private readonly Dictionary<State, Action> _recordingStateMap;

        private readonly ISession _session;
        private readonly ITaskService _taskService;
        private readonly ITaskFileService _taskFileService;
        private readonly IRecorderErrorHandlerActivator _recorderErrorHandlerActivator;
        private readonly IVoiceFileLoader _voiceFileLoader;
        private readonly IDictationFileHelper _dictationFileHelper;
        private readonly IAudioManager _audioManager;
        private readonly IAsyncRecordingFactory _asyncRecordingFactory;
        private readonly ILoggerService _loggerService;
        private readonly ICancellationToken _cancellationToken;
        private readonly IRecorderPasswordStore _recorderPasswordStore;
        private readonly Microsoft.Practices.Prism.PubSubEvents.IEventAggregator _eventAggregator;
        private readonly IImportManagerV2 _importManagerV2;

        /// <summary>
        /// Pause and Stop both stop the recording; this flag lets OnRecordingStopped tell them
        /// apart.
        /// </summary>
        private bool _pauseRequested;
        private IAsyncRecording _recording;
        private IRecordingEvents _recordingEvents;
        private IVolumeEvents _volumeEvents;
        private RecorderState _state;

        private Guid _taskFileId;
        /// <summary>
        /// Set only when Load chose a temporary copy (new draft or draft task); otherwise it stays
        /// null.
        /// </summary>
        private string _tempFilePath;
        private string _originalFilePath;
        /// <summary>
        /// Set by recording, a successful password change or an audio import; it makes Save write
        /// the copy back and bump the file version.
        /// </summary>
        private bool _audioChanged;
        private bool _isNewDraft;

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<int> PositionChanged;
        public event EventHandler<int> DownloadProgress;
        public event EventHandler<double> AudioLevelMeterChanged;
        public event EventHandler<int> AudioLengthChanged;
        public event EventHandler<AudioTimelineModel> TimelineChanged;
        public event EventHandler<RecordMode> RecordModeChanged;

        public RecorderState State
        {
            get { return _state; }
            // StateChanged fires only on an actual change, so setting the same state twice raises
            // one event.
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    StateChanged?.Invoke(this, new StateChangedEventArgs(value));
                }
            }
        }

        public RecorderHelper(ISession session,
            IVoiceFileLoader voiceFileLoader,
            IAsyncRecordingFactory asyncRecordingFactory,
            IAudioManager audioManager,
            ILoggerService loggerService,
            ICancellationTokenProvider cancellationTokenProvider,
            IRecorderErrorHandlerActivator recorderErrorHandlerActivator,
            IDictationFileHelper dictationFileHelper,
            IRecorderPasswordStore recorderPasswordStore,
            Microsoft.Practices.Prism.PubSubEvents.IEventAggregator eventAggregator,
            IImportManagerV2 importManagerV2)
        {
            _session = session ?? throw new ArgumentNullException("session");
            _voiceFileLoader = voiceFileLoader ?? throw new ArgumentNullException("voiceFileLoader");
            _asyncRecordingFactory = asyncRecordingFactory ?? throw new ArgumentNullException("asyncRecordingFactory");
            _audioManager = audioManager ?? throw new ArgumentNullException("audioManager");
            _loggerService = loggerService ?? throw new ArgumentNullException("loggerService");
            _recorderErrorHandlerActivator = recorderErrorHandlerActivator ?? throw new ArgumentNullException("recorderErrorHandlerActivator");
            _dictationFileHelper = dictationFileHelper ?? throw new ArgumentNullException("dictationFileHelper");
            _recorderPasswordStore = recorderPasswordStore ?? throw new ArgumentNullException("recorderPasswordStore");
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");
            _importManagerV2 = importManagerV2 ?? throw new ArgumentNullException("importManagerV2");

            if (cancellationTokenProvider == null)
            {
                throw new ArgumentNullException("cancellationTokenProvider");
            }

            _taskService = session.GetService<ITaskService>();
            _taskFileService = session.GetService<ITaskFileService>();
            // A single token is created per helper and cancelled in Dispose, which aborts an
            // in-progress download started by Load.
            _cancellationToken = cancellationTokenProvider.CreateToken();

            _recordingStateMap = new Dictionary<State, Action>
            {
                {Client.Infrastructure.States.State.Play, OnRecordingPlaying},
                {Client.Infrastructure.States.State.Stop, OnRecordingStopped},
                {Client.Infrastructure.States.State.FastForward, OnRecordingFastForwarding},
                {Client.Infrastructure.States.State.Rewind, OnRecordingRewinding},
                {Client.Infrastructure.States.State.Record, OnRecordingRecording}
            };
        }

        public async Task Load(Guid taskId, bool isNewDraft, bool isReadonly)
        {
            // Load is allowed only on a fresh helper or after Unload, which sets Disposed; Save,
            // Discard and ImportAudio all leave the helper in that state.
            if (State != RecorderState.Created && State != RecorderState.Disposed)
            {
                throw new InvalidOperationException("Can't initialize recorder.");
            }

            State = RecorderState.Initializing;

            try
            {
                TalraLio.Client.API.Model.Task task;

                // HACK: If readonly mode is requested, then use the dedicated read-only version of the API.
                // That API allows users with APPROVE and VIEW privileges to view audio of the task.
                if (isReadonly)
                {
                    task = _taskService.Retrieve(taskId);
                }
                else
                {
                    task = _taskService.GetById(taskId);
                }

                // SingleOrDefault throws if the task has more than one voice file; the catch below
                // turns that into the Failed state. With no voice file, the state stays
                // Initializing and no recording is created.
                TaskFile taskFile = task.Files.SingleOrDefault(f => f.Type == TaskFileType.Voice);

                if (taskFile != null)
                {
                    if (isNewDraft)
                    {
                        // If this is a new draft then just resolve the file path. The file is already there
                        var userName = _session.SessionInfo.UserInfo.UserName;
                        _originalFilePath = _taskFileService.GenerateFilePath(userName, taskFile.Id, taskFile.Version);
                        _isNewDraft = true;
                    }
                    else
                    {
                        // Download progress is re-raised through DownloadProgress, and the
                        // helper's token can cancel the download.
                        _originalFilePath = await _voiceFileLoader.Download(taskFile, ReportDownloadProgress, _cancellationToken.Token);
                    }

                    // Note: For clarity, we're treating completed tasks as read-only even if in fact they are not.
                    bool useTempFilePath = isNewDraft || task.Status.Id == TaskState.Draft;

                    // If this is a draft task then create a temp copy of the audio file.
                    // This is to let the user cancel without changing the base audio file (i.e. undo).
                    if (useTempFilePath)
                    {
                        _tempFilePath = _dictationFileHelper.CreateTemporaryDictationFile(_originalFilePath);
                    }

                    _taskFileId = taskFile.Id;

                    await CreateRecording(isNewDraft, isReadonly, useTempFilePath);
                }
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                State = RecorderState.Failed;
            }
        }

        public Task Play()
        {
            AssertRecordingAvailable();
            return _recording.Play();
        }

        public Task Pause()
        {
            AssertRecordingAvailable();
            
            // Set before stopping so the Stop event that follows is reported as Paused rather than
            // Stopped.
            _pauseRequested = true;

            return _recording.Stop();
        }

        public Task SetPosition(int position)
        {
            AssertRecordingAvailable();
            return _recording.SetPosition(position);
        }

        public Task Record()
        {
            AssertRecordingAvailable();
            return _recording.Record();
        }

        public Task Stop()
        {
            AssertRecordingAvailable();
            return _recording.Stop();
        }

        public Task FastForward()
        {
            AssertRecordingAvailable();
            return _recording.FastForward();
        }

        public Task Rewind()
        {
            AssertRecordingAvailable();
            return _recording.Rewind();
        }

        public void SetRecordMode(RecordMode recordMode)
        {
            AssertRecordingAvailable();

            // RecordModeChanged is raised here even when the change started in the recording
            // itself, because OnRecordModeChanged routes through this method.
            _recording.SetRecordMode(recordMode);
            RecordModeChanged?.Invoke(this, recordMode);
        }

        /// <summary>
        /// Unlike the other commands, this returns false rather than throwing when no recording is
        /// loaded.
        /// </summary>
        public async Task<bool> SetPasswordProtectedAsync(string password, bool isSecuring)
        {
            if (_recording == null)
            {
                return false;
            }

            // The password is stored before the recording is asked to change protection.
            _recorderPasswordStore.SetPassword(password);

            var isSuccessfull = await _recording.SetPasswordProtected(isSecuring);
            // OR-assignment keeps an earlier change flagged even when this call fails.
            _audioChanged |= isSuccessfull;

            if (isSuccessfull)
            {
                var eventMessage = new TalraLio.Client.Common.Infrastructure.Events.TelemetryPasswordProtectEventArgs(isSecuring ? "Set password" : "Remove password");
                _eventAggregator.GetEvent<TalraLio.Client.Common.Infrastructure.Events.TelemetryPasswordProtectEvent>().Publish(eventMessage);
            }

            return isSuccessfull;
        }

        public bool ValidatePassword(string password)
        {
            AssertRecordingAvailable();
            var isVerify = _recording.ValidatePassword(password);

            // The password is stored only after it validates, so a wrong guess does not replace a
            // good stored one.
            if (isVerify)
            {
                _recorderPasswordStore.SetPassword(password);
                var eventMessage = new TalraLio.Client.Common.Infrastructure.Events.TelemetryPasswordProtectEventArgs("Unlock protected audio");
                _eventAggregator.GetEvent<TalraLio.Client.Common.Infrastructure.Events.TelemetryPasswordProtectEvent>().Publish(eventMessage);
            }

            return isVerify;
        }

        public string SelectFileForImport()
        {
            return _importManagerV2.SelectFileForImport();
        }

        public async Task<Models.ImportAudioResult> ImportAudio(string filePath)
        {
            var importAudioResult = _importManagerV2.ImportAudio(filePath);

            // A result with no file path but a Success code is still treated as a failure and
            // reported as AudioFailedToImport; a real error code is passed through unchanged.
            if (importAudioResult.SelmeriaFilePath == null || importAudioResult.ErrorCode != Core.ErrorCode.Success)
            {
                importAudioResult.ErrorCode = importAudioResult.ErrorCode != Core.ErrorCode.Success ? importAudioResult.ErrorCode : Core.ErrorCode.AudioFailedToImport;

                return new Models.ImportAudioResult
                {
                    ErrorCode = importAudioResult.ErrorCode
                };
            }

            // The current recording is released before its file is replaced.
            Unload();

            _dictationFileHelper.ReplaceTempDictationFile(_tempFilePath, importAudioResult.SelmeriaFilePath);
            _importManagerV2.DeleteWorkingDirectoryFile(importAudioResult.SelmeriaFilePath);

            // Recreated on the temporary path as a non-new, editable recording. If this fails,
            // State becomes Failed, but the returned result still carries the import's own error
            // code.
            await TryCreateRecording(false, false, true);
            _audioChanged = true;

            return new Models.ImportAudioResult
            {
                DictationLength = importAudioResult.DictationLength,
                Confidential = importAudioResult.Confidential,
                ErrorCode = importAudioResult.ErrorCode
            };
        }

        /// <summary>
        /// There are three outcomes. Changed audio overwrites the original, then the file is marked
        /// for upload with a new version. An unchanged new draft keeps its file without a version
        /// bump. Anything else discards the temporary copy.
        /// </summary>
        public void Save()
        {
            if (_audioChanged)
            {
                // Unload runs first so the recording no longer holds the temporary file while it
                // is copied over the original.
                Unload();

                _dictationFileHelper.SaveDraftDictationFile(_tempFilePath, _originalFilePath);
                _taskFileService.IncreaseVersionAndMarkForUpdate(_taskFileId);
            }
            else if (_isNewDraft)
            {
                Unload();

                _dictationFileHelper.SaveDraftDictationFile(_tempFilePath, _originalFilePath);
            }
            else
            {
                Discard();
            }
        }

        public void Discard()
        {
            Unload();
            _dictationFileHelper.DeleteTempDictationFile(_tempFilePath);
        }

        public void Dispose()
        {
            Unload();
            _recorderPasswordStore.ClearPassword();

            // Cancels any download still running from Load before the token is disposed.
            _cancellationToken.Cancel();
            _cancellationToken.Dispose();
        }

        private async Task CreateRecording(bool isNewDraft, bool isReadonly, bool useTempFilePath)
        {
            // Drafts record into the temporary copy so Discard can leave the original audio
            // untouched.
            string filePath = useTempFilePath ? _tempFilePath : _originalFilePath;

            _recording = await _asyncRecordingFactory.Create(filePath, isNewDraft, isReadonly);
            SubscribeToRecordingEvents();

            // Set to Stopped only after events are subscribed, so state changes from the recording
            // are not missed from this point on.
            State = RecorderState.Stopped;
            // Paired with Deactivate in Unload.
            _recorderErrorHandlerActivator.Activate();
        }

        private async Task TryCreateRecording(bool isNewDraft, bool isReadonly, bool useTempFilePath)
        {
            try
            {
                await CreateRecording(isNewDraft, isReadonly, useTempFilePath);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                State = RecorderState.Failed;
            }
        }

        private void Unload()
        {
            // Disposed is set even when nothing is loaded, which always returns the helper to a
            // state Load accepts.
            State = RecorderState.Disposed;

            if (_recording == null)
            {
                return;
            }

            // Handlers are removed before the recording is disposed, so no events reach this
            // helper from a recording being torn down.
            UnsubscribeFromRecordingEvents();

            _volumeEvents = null;
            _recordingEvents = null;

            _recorderErrorHandlerActivator.Deactivate();

            _recording?.Dispose();
            _recording = null;
        }

        private void SubscribeToRecordingEvents()
        {
            _recordingEvents = _recording.GetEvents();
            _recordingEvents.PositionChanged += OnPositionChanged;
            _recordingEvents.StateChanged += OnRecordingStateChanged;
            _recordingEvents.LengthChanged += OnAudioLengthChanged;
            _recordingEvents.TimelineChanged += OnTimelineChanged;
            _recordingEvents.RecordModeChanged += OnRecordModeChanged;

            // Volume events come from the recording's events, so they have to be re-acquired for
            // each new recording.
            _volumeEvents = _audioManager.GetVolumeEvents(_recordingEvents);
            _volumeEvents.PeakVolume += OnAudioLevelMeterChanged;
        }

        private void UnsubscribeFromRecordingEvents()
        {
            if (_recordingEvents != null)
            {
                _recordingEvents.PositionChanged -= OnPositionChanged;
                _recordingEvents.StateChanged -= OnRecordingStateChanged;
                _recordingEvents.LengthChanged -= OnAudioLengthChanged;
                _recordingEvents.TimelineChanged -= OnTimelineChanged;
                _recordingEvents.RecordModeChanged -= OnRecordModeChanged;
            }

            if (_volumeEvents != null)
            {
                _volumeEvents.PeakVolume -= OnAudioLevelMeterChanged;
            }
        }

        private void ReportDownloadProgress(int progress) => DownloadProgress?.Invoke(this, progress);
        private void OnPositionChanged(int position) => PositionChanged?.Invoke(this, position);
        private void OnAudioLevelMeterChanged(double volume) => AudioLevelMeterChanged?.Invoke(this, volume);
        private void OnAudioLengthChanged(int audioLength) => AudioLengthChanged?.Invoke(this, audioLength);
        private void OnTimelineChanged(AudioTimelineModel timeline) => TimelineChanged?.Invoke(this, timeline);

        private void OnRecordingStateChanged(State recordingState)
        {
            if (_recordingStateMap.TryGetValue(recordingState, out Action recordingStateAction))
            {
                recordingStateAction.Invoke();
            }
        }

        private void OnRecordModeChanged(RecordMode recordMode)
        {
            SetRecordMode(recordMode);
        }

        private void OnRecordingStopped()
        {
            if (_pauseRequested)
            {
                // Clearing the flag means only the first Stop after Pause is reported as Paused; a
                // later plain Stop gives Stopped.
                _pauseRequested = false;
                State = RecorderState.Paused;
            }
            else
            {
                State = RecorderState.Stopped;
            }
        }

        private void OnRecordingPlaying()
        {
            // Starting playback drops any pending pause request so it cannot affect a later stop.
            _pauseRequested = false;
            State = RecorderState.Playing;
        }

        private void OnRecordingFastForwarding()
        {
            State = RecorderState.FastForwarding;
        }

        private void OnRecordingRewinding()
        {
            State = RecorderState.Rewinding;
        }

        private void OnRecordingRecording()
        {
            State = RecorderState.Recording;

            // Any recording, even one that is stopped at once, makes Save treat the audio as
            // changed.
            _audioChanged = true;
        }

        /// <summary>
        /// Fails whenever no recording is loaded: before Load finishes, after Load fails or finds
        /// no voice file, and after Save, Discard, ImportAudio's unload or Dispose.
        /// </summary>
        private void AssertRecordingAvailable()
        {
            if (_recording == null)
            {
                throw new InvalidOperationException("The operation is not allowed when the recorder is not available.");
            }
        }
    }
}
