/*
 * A view model that drives the recorder's transport controls for one open task at a time.
 * Initialise sets the task and asks the task recording provider for an IRecording, which arrives
 * later through the InitialiseRecording callback. From then on, the recording's state, position,
 * length, record-mode and peak-volume events are mapped onto bindable properties and republished
 * as event-aggregator events. Buttons, slider drags, shortcut keys and comment selection are
 * turned into calls on that recording. A RecorderClosedEvent runs CloseRecording, which cancels
 * any pending load, disposes the recording, saves or commits split tasks, and clears the task so
 * that the next Initialise can open another one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Events;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.PrismEvents;
using TalraLio.Client.Audio.PrismEvents.TalraLio.Client.Audio.PrismEvents;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Module.Recorder.Constants;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Core;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class AudioControlsViewModel : BindableBase, IAudioControlsViewModel
    {
        /// <summary>
        /// OnPeakVolume multiplies the recording's peak fraction by this value and truncates to
        /// int, so a peak of 0.427 shows as 42.
        /// </summary>
        public const int VolumeScaleMax = 100;

        /// <summary>
        /// Set by EnsureThinClientUnitaryUpdates when a length update is held back during
        /// recording. The next AudioLength set is then applied without the step check, and the flag
        /// is cleared.
        /// </summary>
        private bool _hasJumpedAndSkippedUpdate;
        /// <summary>
        /// SimulateHoldAndRelease waits this long before stopping the recording or running its
        /// release callback, so the button appears held briefly.
        /// </summary>
        private const int ButtonDownDelayMilliseconds = 25;
        /// <summary>
        /// Panel id published in TogglePanelEvent with PinOpen set, so that choosing a comment on
        /// the audio controls opens the comments panel.
        /// </summary>
        private const string CommentsViewFullName = "TalraLio.Client.Module.Comments.View.CommentsView";
        private readonly IAudioManager _audioManager;
        private readonly ISoundEvents _soundEvents;
        private readonly TaskScheduler _taskScheduler;
        private readonly IRecorderErrorHandler _errorHandler;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerService _logger;
        /// <summary>
        /// Reset in Initialise, so it counts playback for the current task only. It runs only while
        /// Playing with a non-zero task length, and its elapsed time is added as effort when the
        /// recorder closes with changes saved.
        /// </summary>
        private readonly IStopwatchWrapper _playbackStopwatch;
        private readonly ITaskRecordingProvider _taskRecordingProvider;
        private readonly ICancellationTokenProvider _cancellationTokenProvider;
        private readonly IUserSettingsService _userSettingsService;
        private readonly ITaskService _taskService;
        private IRecording _recording;
        private IVolumeEvents _volumeEvents;
        private ITaskViewModel _task;
        private TaskFile _file;
        private State _state;
        /// <summary>
        /// Holds the State value before the latest assignment. UpdateRecordingDetails compares it
        /// with _state to detect the moment recording ends.
        /// </summary>
        private State _previousState;
        /// <summary>
        /// AudioPosition captured when the state becomes Recording. It is the base for the
        /// RecordingLength published when recording stops.
        /// </summary>
        private int _recordingStartPosition;
        private RecordMode _recordMode;
        private int _peakVolume;
        private bool _isInserting;
        /// <summary>
        /// Snapshot of AudioPosition taken each time IsInserting turns true.
        /// </summary>
        private long _insertPosition;
        private bool _stopping;
        private bool _jumpingToEnd;
        private bool _jumpingToStart;
        private ICommand _recordCommand;
        private ICommand _playCommand;
        private ICommand _stopCommand;
        private ICommand _rewindCommand;
        private ICommand _fastForwardCommand;
        private ICommand _jumpToStartCommand;
        private ICommand _jumpToEndCommand;
        private ICommand _recordModeCommand;
        private ICommand _positionChangedCommand;
        private ICommand _dragStartedCommand;
        private ICommand _dragDeltaCommand;
        private ICommand _dragCompletedCommand;
        /// <summary>
        /// Read once in the constructor. When true, AudioLength updates skip the one-step rule in
        /// EnsureThinClientUnitaryUpdates.
        /// </summary>
        private readonly bool _isClientConfiguration;
        /// <summary>
        /// Set when a slider drag interrupts playback, so that DragCompleted restarts playing at
        /// the dropped position.
        /// </summary>
        private bool _resumePlaying;
        /// <summary>
        /// While true, PositionChanged ignores both command and event updates, so only the drag
        /// handlers move the recording.
        /// </summary>
        private bool _dragInProgress;
        private bool _isDownloading;
        private bool _isSplitInProgress;
        private int _downloadProgress;
        private ICommand _commentSelectedCommand;
        private RecorderContext _context;
        private bool _isExpanded;
        /// <summary>
        /// Created in Initialise and cancelled by CloseRecording. InitialiseRecording checks it to
        /// learn whether the recorder closed while the recording was still loading, then nulls it.
        /// </summary>
        private ICancellationToken _cancellationTokenSource;
        private int? _selectedCommentPosition;

        public AudioControlsViewModel(IEventAggregator eventAggregator,
            ISoundEvents soundEvents,
            IAudioManager audioManager,
            TaskScheduler taskScheduler,
            IRecorderErrorHandler errorHandler,
            IStopwatchWrapper playbackStopwatch,
            ISession session,
            ITaskRecordingProvider taskRecordingProvider,
            ICancellationTokenProvider cancellationTokenProvider)
        {
            _soundEvents = soundEvents;
            _audioManager = audioManager;
            _taskScheduler = taskScheduler;
            _errorHandler = errorHandler;
            _eventAggregator = eventAggregator;
            _logger = session.GetService<ILoggerService>();
            _userSettingsService = session.GetService<IUserSettingsService>();
            _taskService = session.GetService<ITaskService>();
            _playbackStopwatch = playbackStopwatch;
            _taskRecordingProvider = taskRecordingProvider;
            _cancellationTokenProvider = cancellationTokenProvider;

            // Subscriptions for the life of the view model. The stop event always uses the
            // simulated button press path, and position updates from the aggregator can ask to be
            // dropped unless playback is running.
            _eventAggregator.GetEvent<StopPlaybackEvent>().Subscribe(StopPlayback);
            _eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(CloseRecording);
            _eventAggregator.GetEvent<AudioPositionUpdateEvent>()
                .Subscribe(x => PositionChanged(x.Position, x.DiscardChangeIfNotInPlayBack));
            _eventAggregator.GetEvent<AudioStopEvent>().Subscribe(x => Stop(true));
            _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>().Subscribe(OnSplitVoiceTaskCompleted);
            _eventAggregator.GetEvent<SelectedCommentChangedEvent>().Subscribe(UpdateSelectedComment);
            _eventAggregator.GetEvent<AudioControlsOperationEvent>().Subscribe(OnAudioControlsShortcutKeyPressed);
            _eventAggregator.GetEvent<TaskProtectionToggleEvent>().Subscribe(SetPasswordProtected);

            // The audio manager must also implement ICommsProtocol. If it does not, an
            // ArgumentException is thrown whose message is the parameter name.
            if (!(audioManager is ICommsProtocol commsProtocol))
            {
                throw new ArgumentException(nameof(audioManager));
            }

            _isClientConfiguration = commsProtocol.IsRunningClientConfiguration();

            // Runs last, so a failure while reading the expander setting is only logged and never
            // stops construction.
            LoadSettings();
        }

        /// <summary>
        /// Copied from SplitVoiceTaskCompletedEvent. When true at close, the split commit replaces
        /// the normal save. It is reset in CloseRecording's finally block.
        /// </summary>
        private bool RecorderClosedBySuccessfulSplit { get; set; }

        /// <summary>
        /// Tasks created by a split. At close they are marked as not open locally, updated, and
        /// committed together with the deleted parent.
        /// </summary>
        private IEnumerable<Task> TasksToAddOnClose { get; set; }

        /// <summary>
        /// Only playback is stopped on this event. Recording, winding and paused states ignore it.
        /// </summary>
        private void StopPlayback(StopPlaybackEventArgs reason)
        {
            if (State == State.Playing)
            {
                Stop(true);
            }
        }

        public TaskCommentViewModelCollection Comments => _task?.Comments;

        public ITaskViewModel Task
        {
            private get => _task;
            // Handlers are attached to the new task's comments so that any collection or item
            // change re-raises Comments for the view. The selected comment is cleared only when a
            // task is set, but Task and Comments notifications are raised even when the value is
            // null.
            set
            {
                _task = value;
                if (_task != null)
                {
                    _task.Comments.CollectionChanged += (s, e) =>
                    {
                        OnPropertyChanged(() => Comments);
                    };
                    _task.Comments.CommentItemPropertyChanged += (s, e) =>
                    {
                        OnPropertyChanged(() => Comments);
                    };

                    SelectedCommentPosition = null;
                }

                OnPropertyChanged(() => Task);
                OnPropertyChanged(() => Comments);
            }
        }

        public bool IsTaskOpen => _task != null;
        public bool Stopping
        {
            get => _stopping;
            set
            {
                _stopping = value;
                OnPropertyChanged(() => Stopping);
            }
        }

        public bool JumpingToEnd
        {
            get => _jumpingToEnd;
            set
            {
                _jumpingToEnd = value;
                OnPropertyChanged(() => JumpingToEnd);
            }
        }

        public bool JumpingToStart
        {
            get => _jumpingToStart;
            set
            {
                _jumpingToStart = value;
                OnPropertyChanged(() => JumpingToStart);
            }
        }

        public bool IsDownloading
        {
            get => _isDownloading;
            // Every set, true or false, zeroes DownloadProgress. OnProgressUpdate therefore turns
            // this on first and only then writes the reported progress.
            set
            {
                _isDownloading = value;
                DownloadProgress = 0;
                OnPropertyChanged(() => IsDownloading);
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            // Notifies only on a real change. The value is loaded by LoadSettings and written back
            // by SaveSettings when the recorder closes.
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged(() => IsExpanded);
                }
            }
        }

        public int DownloadProgress
        {
            get => _downloadProgress;
            set
            {
                _downloadProgress = value;
                OnPropertyChanged(() => DownloadProgress);
            }
        }

        public RecorderContext Context
        {
            get => _context;
            // RecorderState is built from Context, so it is re-raised as well.
            set
            {
                _context = value;
                OnPropertyChanged(() => Context);
                OnPropertyChanged(() => RecorderState);
            }
        }

        /// <summary>
        /// A new snapshot on every read, combining state, record mode, playback-only flag and
        /// context. Each setter that changes one of these raises RecorderState.
        /// </summary>
        public RecorderState RecorderState => new RecorderState(_state, _recordMode, PlaybackOnly, Context);

        /// <summary>
        /// Seeking is allowed only with a loaded recording that is paused or playing. The State
        /// setter re-raises this after each change.
        /// </summary>
        public bool CanChangePosition => _recording != null && (State == State.Paused || State == State.Playing);

        public RecordMode RecordMode
        {
            get => _recordMode;
            // The mode is pushed to the recording only when that recording can record. Switching
            // to Overtype ends any insert marker. Changes that come from the recording also pass
            // through here via OnRecordModeChanged and are written back to it.
            set
            {
                if (_recording != null && !_recording.PlaybackOnly)
                {
                    _recording.RecordMode = value;
                }

                _recordMode = value;
                if (_recordMode == RecordMode.Overtype)
                {
                    IsInserting = false;
                }

                OnPropertyChanged(() => RecordMode);
                OnPropertyChanged(() => RecorderState);
            }
        }

        public bool PlaybackOnly => _recording != null && _recording.PlaybackOnly;

        public State State
        {
            get => _state;
            // _previousState must be captured before _state changes, because
            // UpdateRecordingDetails reads both. On the first entry to Recording for an untouched
            // voice file, the version goes up once: version 3 with action NONE becomes 4 and
            // MODIFIED, and later recordings find MODIFIED and leave it alone.
            set
            {
                _previousState = _state;
                _state = value;
                UpdateRecordingDetails();
                if (_file != null && _state == State.Recording && _file.Action == TalraLio_ActionConstants.NONE)
                {
                    _file.Version++;
                    _file.Action = TalraLio_ActionConstants.MODIFIED;
                }

                OnPropertyChanged(() => RecorderState);
                OnPropertyChanged(() => CanChangePosition);
            }
        }

        public int PeakVolume
        {
            get => _peakVolume;
            set
            {
                _peakVolume = value;
                OnPropertyChanged(() => PeakVolume);
            }
        }

        public int AudioLength
        {
            // Reads as 0 when no task is open. While recording on a non-client configuration with
            // no skip pending, updates go through EnsureThinClientUnitaryUpdates. Otherwise the
            // value is written straight to the task and the skip flag is cleared.
            get => Task?.Length ?? 0;
            private set
            {
                if (_hasJumpedAndSkippedUpdate == false && State == State.Recording && _isClientConfiguration == false)
                {
                    EnsureThinClientUnitaryUpdates(value);
                }
                else
                {
                    Task.Length = value;
                    OnPropertyChanged(() => AudioLength);
                    _hasJumpedAndSkippedUpdate = false;
                }
            }
        }

        // AudioEngine is trying to change the audio length to latest in case audioplayback been jumped and skipped intermediate values, updating from current length till latest value..
        private void EnsureThinClientUnitaryUpdates(int value)
        {
            // Accepts a value below Length + 2, so a growth of at most one unit, no change, or a
            // shrink. With Length 100, an update to 101 is applied, while an update to 102 is held
            // back and sets the flag. The following update, say 103, then takes the direct path in
            // the setter and is applied.
            if(Task.Length + 2 > value)
            {
                Task.Length = value;
                OnPropertyChanged(() => AudioLength);
            }
            else
            {
                _hasJumpedAndSkippedUpdate = true;
            }
        }

        public int AudioPosition
        {
            get => Task?.Position ?? 0;
            // Writes through to the task, so a task must be open before any position update
            // arrives.
            private set
            {
                Task.Position = value;
                OnPropertyChanged(() => AudioPosition);
            }
        }

        public bool IsInserting
        {
            get => _isInserting;
            // Acts only on a real change. Turning insertion on records the current AudioPosition
            // as InsertPosition, and turning it off leaves InsertPosition as it was.
            set
            {
                if (_isInserting != value)
                {
                    _isInserting = value;
                    if (_isInserting)
                        InsertPosition = AudioPosition;

                    OnPropertyChanged(() => IsInserting);
                }
            }
        }

        public long InsertPosition
        {
            get => _insertPosition;
            set
            {
                _insertPosition = value;
                OnPropertyChanged(() => InsertPosition);
            }
        }

        public int? SelectedCommentPosition
        {
            get => _selectedCommentPosition;
            // Notifies only on a real change, so repeated selection of the same position raises
            // nothing.
            set
            {
                if (_selectedCommentPosition != value)
                {
                    _selectedCommentPosition = value;
                    OnPropertyChanged(() => SelectedCommentPosition);
                }
            }
        }

        /// <summary>
        /// Each command is created once, on first read. Every transport command is enabled only
        /// once a recording is loaded, and InitialiseRecording raises CanExecuteChanged after
        /// assigning it.
        /// </summary>
        public ICommand RecordCommand => _recordCommand ?? (_recordCommand = new DelegateCommand(ToggleRecord, () => _recording != null));

        /// <summary>
        /// The bool? parameter picks the stop style. True runs the simulated press with its delay,
        /// while null or false stops the recording at once.
        /// </summary>
        public ICommand StopCommand => _stopCommand ?? (_stopCommand = new DelegateCommand<bool?>(Stop, _ => _recording != null));

        public ICommand RewindCommand => _rewindCommand ?? (_rewindCommand = new DelegateCommand(Rewind, () => _recording != null));

        public ICommand FastForwardCommand => _fastForwardCommand ?? (_fastForwardCommand = new DelegateCommand(FastForward, () => _recording != null));

        public ICommand PlayCommand => _playCommand ?? (_playCommand = new DelegateCommand(TogglePlay, () => _recording != null));

        public ICommand JumpToStartCommand => _jumpToStartCommand ?? (_jumpToStartCommand = new DelegateCommand(JumpToStart, () => _recording != null));

        public ICommand JumpToEndCommand => _jumpToEndCommand ?? (_jumpToEndCommand = new DelegateCommand(JumpToEnd, () => _recording != null));

        public ICommand RecordModeCommand => _recordModeCommand ?? (_recordModeCommand = new DelegateCommand<RecordMode?>(SetRecordMode, CanSetRecordMode));

        /// <summary>
        /// The slider parameters are cast to double, so a value of another boxed type throws
        /// InvalidCastException.
        /// </summary>
        public ICommand PositionChangedCommand => _positionChangedCommand ?? (_positionChangedCommand = new DelegateCommand<object>(x => PositionChanged((double)x)));

        public ICommand DragStartedCommand => _dragStartedCommand ?? (_dragStartedCommand = new DelegateCommand<object>(x => DragStarted()));

        public ICommand DragDeltaCommand => _dragDeltaCommand ?? (_dragDeltaCommand = new DelegateCommand<object>(x => DragDelta((double)x)));

        public ICommand DragCompletedCommand => _dragCompletedCommand ?? (_dragCompletedCommand = new DelegateCommand<object>(x => DragCompleted((double)x)));

        /// <summary>
        /// Comment selection is disabled while recording, because UpdateComments clears the
        /// selection during recording anyway.
        /// </summary>
        public ICommand CommentSelectedCommand => _commentSelectedCommand ?? (_commentSelectedCommand = new DelegateCommand<int?>(SelectedCommentChanged, CanSelectComment));

        private bool CanSelectComment(int? commentPosition) => State != State.Recording;

        /// <summary>
        /// For a non-null position, the view first leaves the Comments context and pins the
        /// comments panel open. It then picks the earliest non-deleted comment at exactly that
        /// position, ordered by Date then Position. The result, which may be null, is published.
        /// </summary>
        private void SelectedCommentChanged(int? commentPosition)
        {
            if (commentPosition != null)
            {
                if (Context == RecorderContext.Comments)
                {
                    RecorderContextEventArgs recorderContextEventArgs = new RecorderContextEventArgs(RecorderContext.Audio, false);
                    _eventAggregator.GetEvent<RecorderContextEvent>().Publish(recorderContextEventArgs);
                }

                TogglePanelEventArgs args = new TogglePanelEventArgs
                {
                    PanelId = CommentsViewFullName,
                    PinOpen = true
                };

                _eventAggregator.GetEvent<TogglePanelEvent>().Publish(args);
            }

            ITaskCommentViewModel selectedComment = _task.Comments
                .Where(x => x.Action != TalraLio_ActionConstants.DELETED)
                .Where(p => p.Position == commentPosition)
                .OrderBy(p => p.Date)
                .ThenBy(p => p.Position)
                .FirstOrDefault();

            _eventAggregator.GetEvent<SelectedCommentChangedEvent>().Publish(
                new SelectedCommentChangedEventArgs
                {
                    Comment = selectedComment
                });
        }

        public bool IsSplitInProgress
        {
            get => _isSplitInProgress;
            set
            {
                _isSplitInProgress = value;
                OnPropertyChanged(() => IsSplitInProgress);
            }
        }

        /// <summary>
        /// Ignored with no recording or during a drag, and also when the caller asked for a discard
        /// while not playing. Any seek ends the insert marker. The double is truncated to a whole
        /// position, so 12.9 becomes 12.
        /// </summary>
        private void PositionChanged(double position, bool discardIfNotInPlayback = false)
        {
            if (_recording == null || _dragInProgress)
            {
                return;
            }

            if (!(State == State.Playing) & discardIfNotInPlayback) return;

            IsInserting = false;
            // During playback the recording is stopped first. Its own position updates are
            // detached so that they cannot overwrite the target, and the new position is shown
            // straight away.
            if (State == State.Playing)
            {
                _recording.GetEvents().PositionChanged -= OnPositionChanged;
                AudioPosition = (int)position;

                // change the position once playback has paused, then resume playing.
                Action<State> handler = null;
                // One-shot handler: once the recording reports Paused, it seeks, detaches itself,
                // restores position tracking and resumes playing. Other state changes leave it
                // attached until Paused arrives.
                handler = s =>
                {
                    if (s == State.Paused)
                    {
                        _recording.SetPosition((long)position);
                        _recording.GetEvents().StateChanged -= handler;
                        _recording.GetEvents().PositionChanged += OnPositionChanged;
                        _recording.Play();
                    }
                };

                _recording.GetEvents().StateChanged += handler;

                _recording.Stop();
            }
            else
            {
                // When not playing, the recording can be moved directly without stopping it.
                _recording.SetPosition((long)position);
            }
        }

        private void DragStarted()
        {
            // The flag makes PositionChanged ignore updates until DragCompleted. Playback is
            // stopped for the drag and remembered so that it can resume afterwards.
            _dragInProgress = true;
            IsInserting = false;

            if (State == State.Playing)
            {
                _resumePlaying = true;
                _recording.Stop();
            }

            _eventAggregator.GetEvent<SearchBarDragStartEvent>().Publish(new SearchBarDragStartEventArgs());
        }

        private void DragDelta(double position)
        {
            // Moves the recording live as the thumb moves, with no state change.
            _recording.SetPosition((long)position);
        }

        private void DragCompleted(double position)
        {
            // Seeks to the final drop position before clearing the drag flag, then resumes
            // playback only if the drag had interrupted it.
            _recording.SetPosition((long)position);
            _dragInProgress = false;

            if (_resumePlaying)
            {
                _resumePlaying = false;
                _recording.Play();
            }
        }

        private bool CanSetRecordMode(RecordMode? buttonMode)
        {
            // The button's mode is ignored here. Any mode change is allowed whenever a recording
            // is loaded and not recording.
            return _recording != null && State != State.Recording;
        }

        public void Initialise(ITaskViewModel task)
        {
            // Acts only when no task is open, which CloseRecording ensures by clearing _task. The
            // token is made before the provider call, so that InitialiseRecording can see a close
            // that happened during loading.
            if (_task == null)
            {
                _cancellationTokenSource = _cancellationTokenProvider.CreateToken();
                // so that we correctly track the amount of time we playback
                // in addition to data we record or upload.
                _playbackStopwatch.Reset();
                Task = task;

                try
                {
                    _taskRecordingProvider.Initialise(task, InitialiseRecording, new Progress<int>(OnProgressUpdate),
                        _cancellationTokenSource.Token);
                }
                catch (Exception)
                {
                    // If the provider throws synchronously, the field is reset so that a later
                    // Initialise can try again. The exception is rethrown to the caller.
                    _task = null;
                    throw;
                }
            }
        }

        private void OnProgressUpdate(int progress)
        {
            // The first progress report switches the download indicator on. That zeroes the
            // progress, which is then overwritten with the reported value.
            if (!IsDownloading)
            {
                IsDownloading = true;
            }

            DownloadProgress = progress;
        }

        public void InitialiseRecording(IRecording recording)
        {
            // A cancelled token means the recorder closed while loading. The late recording is
            // unsubscribed and disposed, and the ref call sets the local parameter to null, so the
            // event below then carries null.
            if (_cancellationTokenSource.Token.IsCancellationRequested)
            {
                CloseRecording(ref recording);
                _cancellationTokenSource = null;
                IsDownloading = false;
            }
            else
            {
                // _recording must be assigned before subscribing, because
                // SubscribeToRecordingEvents reads the field. State is set to Paused directly, so
                // no RecorderStateChangedEvent or sound is produced. If the voice file is missing,
                // InitialiseFile throws before any of the later steps run.
                _recording = recording;
                InitialiseFile(_task);
                SubscribeToRecordingEvents(_recording);
                State = State.Paused;
                // Takes the recording's own mode, falling back to Overtype when the recording is
                // null.
                RecordMode = recording?.RecordMode ?? RecordMode.Overtype;
                OnPropertyChanged(() => AudioPosition);
                OnPropertyChanged(() => AudioLength);
                OnPropertyChanged(() => PlaybackOnly);

                ((DelegateCommandBase)RewindCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)RecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)PlayCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)StopCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)RewindCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)FastForwardCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)JumpToStartCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)JumpToEndCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)RecordModeCommand).RaiseCanExecuteChanged();

                IsDownloading = false;
                _cancellationTokenSource = null;
            }

            _eventAggregator.GetEvent<RecordingInitialisedEvent>().Publish(new RecordingInitialisedEventArgs(recording));
        }

        private void InitialiseFile(ITaskViewModel task)
        {
            // Guards on the field but reads files from the parameter. The first file of the voice
            // type becomes the one whose version and action are updated by recording and
            // protection changes.
            if (_task == null)
            {
                return;
            }

            _file = task.Files.FirstOrDefault(f => f.Type == TalraLio_FileTypeConstants.VOICE);

            if (_file == null)
            {
                // A task without a voice file cannot be recorded or versioned, so loading stops
                // here with FileMissingFromServer.
                throw new ApiException(ErrorCode.FileMissingFromServer);
            }
        }

        private void ToggleRecord()
        {
            // A read-only recording ignores the record toggle entirely.
            if (_recording is IReadonlyRecording)
            {
                return; // We can't record audio controls are password protected. 
            }

            // From Paused, recording starts. From any other state, including playing and winding,
            // the toggle only stops. The action check here and the one in the State setter
            // together make sure the version is bumped only once per edit.
            if (State == State.Paused)
            {
                if (_file.Action == TalraLio_ActionConstants.NONE)
                {
                    // Just edit file version that defines this object's state
                    _file.Version++;
                    _file.Action = TalraLio_ActionConstants.MODIFIED;
                }

                _recording.Record();
            }
            else
            {
                _recording.Stop();
            }
        }

        private void TogglePlay()
        {
            // From Paused, playback starts. From any other state, the toggle stops.
            if (State == State.Paused)
            {
                _recording.Play();
            }
            else
            {
                _recording.Stop();
            }
        }

        private void Rewind()
        {
            // OnPositionChanged stops rewinding once an update reaches 0. If the position is
            // already 0, the stop is scheduled through SimulateHoldAndRelease after the button
            // delay instead.
            _recording.Rewind();

            // if this is at the start,
            // then we have to 'press' the button to stop it being a hold
            if (this.AudioPosition == 0)
            {
                SimulateHoldAndRelease();
            }
        }

        private void FastForward()
        {
            // As with Rewind, a fast-forward that starts at the end is stopped after the button
            // delay rather than by OnPositionChanged's end check.
            _recording.FastForward();

            // if this is at the end,
            // then we have to 'press' the button to stop it being a hold
            if (AudioPosition == AudioLength)
            {
                SimulateHoldAndRelease();
            }
        }

        private void JumpToStart()
        {
            // The release is scheduled before the jump and only clears the visual flag and the
            // insert marker. It does not stop the recording, because transitionToStop is false.
            JumpingToStart = true;

            SimulateHoldAndRelease(
                 actionAfterRelease: () =>
                {
                    JumpingToStart = false;
                    IsInserting = false;
                    },
                     transitionToStop: false);

            _recording.JumpToStart();
            _eventAggregator.GetEvent<JumpToStartEvent>().Publish(new JumpToStartEventArgs());
        }

        private void JumpToEnd()
        {
            // Mirrors JumpToStart: the flag is cleared after the button delay without stopping,
            // and the jump and JumpToEndEvent follow immediately.
            JumpingToEnd = true;

            SimulateHoldAndRelease(
                    actionAfterRelease: () =>
                    {
                        JumpingToEnd = false;
                        IsInserting = false;
                    },
                    transitionToStop: false);

           _recording.JumpToEnd();
           _eventAggregator.GetEvent<JumpToEndEvent>().Publish(new JumpToEndEventArgs());
        }

        private void Stop(bool? directInvocation)
        {
            // A true value shows the Stop button as pressed, then stops the recording and clears
            // the flag after the delay. The aggregator stop event, StopPlayback and the shortcut
            // key all use this path.
            if (directInvocation == true)
            {
                Stopping = true;
                SimulateHoldAndRelease(
                    actionAfterRelease: () => Stopping = false,
                    transitionToStop: true);
            }
            else
            {
                _recording.Stop();
            }
        }

        private void SetRecordMode(RecordMode? buttonMode)
        {
            // Toggles between the two modes unless the pressed button already matches the current
            // mode. For example, Insert with a null button from the shortcut becomes Overtype,
            // while Insert with the Insert button stays Insert.
            if (RecordMode == RecordMode.Insert && buttonMode != RecordMode.Insert)
            {
                RecordMode = RecordMode.Overtype;
            }
            else if (RecordMode == RecordMode.Overtype && buttonMode != RecordMode.Overtype)
            {
                RecordMode = RecordMode.Insert;
            }
        }

        private void UpdateSelectedComment(SelectedCommentChangedEventArgs args)
        {
            // Handled only for the task type compared here. For a reply (ParentId set), its
            // parent's position is highlighted. First throws if the parent is not in the open
            // task's comments.
            if (args.TaskType == (int)TalraLio.NetCommon.TaskType.SR)
            {
                int? position = args.Comment?.Position;
                if (args.Comment?.ParentId != null)
                {
                    position = _task?.Comments.First(x => x.Id == args.Comment.ParentId).Position;
                }

                SelectedCommentPosition = position;
            }
        }

        private void OnSplitVoiceTaskCompleted(SplitVoiceTaskCompletedEventArgs args)
        {
            // Only stored here. CloseRecording acts on these values when the recorder closes.
            RecorderClosedBySuccessfulSplit = args.Success;
            TasksToAddOnClose = args.CreatedSplitTasks;
        }

        private void OnStateChanged(State state)
        {
            // The State property still holds the old value here, so it is published as the
            // previous state. PlaySoundIfRequired also sees old and new before the assignment
            // below.
            _eventAggregator.GetEvent<RecorderStateChangedEvent>().Publish(
                new RecorderStateChangedEventArgs
                {
                    PreviousRecorderState = (int)State,
                    CurrentRecorderState = (int)state
                });

            PlaySoundIfRequired(State, state);
            State = state;
            TogglePlaybackStopWatch();

            // Entering Recording in Insert mode away from the end starts the insert marker. With
            // position 500, length 800 and Insert mode, IsInserting becomes true with
            // InsertPosition 500. Any other state except Paused ends the marker, and Paused keeps
            // it.
            if (AudioPosition != AudioLength && State == State.Recording && RecordMode == RecordMode.Insert)
            {
                IsInserting = true;
            }
            else if (state != State.Paused)
            {
                IsInserting = false;
            }
        }

        private void TogglePlaybackStopWatch()
        {
            // Only playback of non-empty audio counts as effort. Every other state, including
            // recording, stops the stopwatch.
            if (State == State.Playing && Task.Length != 0)
            {
                _playbackStopwatch.Start();
            }
            else
            {
                _playbackStopwatch.Stop();
            }
        }

        private void OnRecordModeChanged(RecordMode recordMode)
        {
            // Changes raised by the recording go through the property, so the view and
            // RecorderState are notified.
            RecordMode = recordMode;
        }

        private void OnLengthChanged(int length)
        {
            // Routed through the AudioLength setter, so the one-step rule applies while recording.
            AudioLength = length;
        }

        private void OnPositionChanged(int position)
        {
            // Published before AudioPosition is updated, so PreviousAudioPosition is the last
            // known position.
            _eventAggregator.GetEvent<RecorderPositionChangedEvent>().Publish(
                new RecorderPositionChangedEventArgs
                {
                    PreviousAudioPosition = AudioPosition,
                    AudioPosition = position,
                    State = (int)State,
                    RecordMode = (int)RecordMode,
                });

            // Must run before the assignment below, because MoveComments uses the old
            // AudioPosition as the point comments are shifted from.
            UpdateComments(position);
            AudioPosition = position;
            // Winding stops itself once an update hits the matching bound: 0 for rewind, the
            // current length for fast-forward.
            if ((State == State.Fastforwarding && position == AudioLength)
                || (State == State.Rewinding && position == 0))
            {
                _recording.Stop();
            }
        }

        private void UpdateComments(int position)
        {
            // Recording clears the highlight and, in Insert mode, pushes later comments along.
            // Stopped and Paused choose a comment from the position. Playing and winding leave the
            // comments untouched, and any other state throws.
            switch (State)
            {
                case State.Recording:
                    SelectedCommentPosition = null;
                    if (RecordMode == RecordMode.Insert)
                    {
                        MoveComments(position);
                    }

                    break;
                case State.Stopped:
                case State.Paused:
                    {
                        ITaskCommentViewModel selectedComment = null;
                        if (Context != RecorderContext.Comments)  // Don't update the selected comment when positioning from the comments, 
                                                                  // otherwise the highlighted comment can jump
                        {
                            // Matches comments whose PositionToSecond equals the position
                            // integer-divided by 10, so a position of 57 matches 5. The earliest
                            // by Date, then Position, wins. Selection from the comments context is
                            // skipped, but a null selection is still published.
                            selectedComment = _task.Comments.Where(p => p.Action != TalraLio_ActionConstants.DELETED)
                            .Where(p => p.PositionToSecond == position / 10).OrderBy(p => p.Date).ThenBy(p => p.Position)
                                .FirstOrDefault();
                        }

                        SelectedCommentPosition = selectedComment?.Position;

                        _eventAggregator.GetEvent<SelectedCommentChangedEvent>().Publish(
                                new SelectedCommentChangedEventArgs
                                {
                                    Comment = selectedComment
                                });
                    }

                    break;
                case State.Playing:
                case State.Rewinding:
                case State.Fastforwarding:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void MoveComments(int newPosition)
        {
            // Every comment at or after the old position moves by the step. With AudioPosition 200
            // and a new position of 230, a comment at 250 moves to 280 and one at 150 stays put.
            Comments.MoveComments(q => q.Position >= AudioPosition, newPosition - AudioPosition);
            OnPropertyChanged(() => Comments);
        }

        private void OnPeakVolume(double peakVolume)
        {
            PeakVolume = (int)(peakVolume * VolumeScaleMax);
        }

        private void SubscribeToRecordingEvents(IRecording recording)
        {
            _errorHandler.Activate();
            // The error handler is activated even when the recording is null. Events are read from
            // the _recording field, which the caller has just set to this same recording.
            if (recording != null)
            {
                IRecordingEvents recordingEvents = _recording.GetEvents();
                if (recordingEvents != null)
                {
                    recordingEvents.StateChanged += OnStateChanged;
                    recordingEvents.RecordModeChanged += OnRecordModeChanged;
                    recordingEvents.LengthChanged += OnLengthChanged;
                    recordingEvents.PositionChanged += OnPositionChanged;

                    // The volume source is derived from the recording events and kept in a field,
                    // so that Unsubscribe can detach the same instance.
                    _volumeEvents = _audioManager.GetVolumeEvents(recordingEvents);
                    _volumeEvents.PeakVolume += OnPeakVolume;
                }
            }
        }

        private void Unsubscribe(IRecording recording)
        {
            // Detaches exactly the handlers attached in SubscribeToRecordingEvents. The peak is
            // reset to 0 so the meter does not stay lit after close.
            IRecordingEvents recordingEvents = recording.GetEvents();
            if (recordingEvents != null)
            {
                recordingEvents.StateChanged -= OnStateChanged;
                recordingEvents.RecordModeChanged -= OnRecordModeChanged;
                recordingEvents.LengthChanged -= OnLengthChanged;
                recordingEvents.PositionChanged -= OnPositionChanged;
                if (_volumeEvents != null)
                {
                    _volumeEvents.PeakVolume -= OnPeakVolume;
                    PeakVolume = 0;
                }
            }
        }

        private void SimulateHoldAndRelease(Action actionAfterRelease = null, bool transitionToStop = true)
        {
            // Runs on the injected scheduler. The body blocks for the button delay with a
            // synchronous wait, then optionally stops the recording and runs the release callback,
            // in that order.
            System.Threading.Tasks.Task delayTask = new System.Threading.Tasks.Task(() =>
            {
                System.Threading.Tasks.Task.Delay(ButtonDownDelayMilliseconds).Wait();

                if(transitionToStop)
                {
                    _recording.Stop();
                }

                if (actionAfterRelease != null)
                {
                    actionAfterRelease();
                }
            });

            delayTask.Start(_taskScheduler);
        }

        private void PlaySoundIfRequired(State previousState, State nextState)
        {
            // A sound plays only when arriving at Paused from a state other than Recording or
            // Paused, such as playing or winding. The start sound wins when the position is 0, so
            // empty audio of length 0 plays the start sound rather than the end sound.
            if (previousState != State.Recording && previousState != State.Paused && nextState == State.Paused)
            {
                if (Task.Position == 0)
                {
                    _soundEvents.Play(SoundEvent.ReachedStartOfAudio);
                }
                else if (Task.Position == Task.Length)
                {
                    _soundEvents.Play(SoundEvent.ReachedEndOfAudio);
                }
            }
        }

        private void CloseRecording(RecorderClosedEventArgs args)
        {
            // Settings are saved even when no task is open, before the early return.
            SaveSettings();
            if (_task == null)
            {
                return;
            }

            // Cancelling makes InitialiseRecording discard a recording that finishes loading after
            // this close.
            _cancellationTokenSource?.Cancel();

            try
            {
                // Passing the field by ref nulls _recording once it has been disposed, so later
                // command can-execute checks see no recording.
                if (_recording != null)
                {
                    CloseRecording(ref _recording);
                }

                // After a successful split, the split commit runs instead of the normal save, even
                // when SaveChanges is false.
                if (RecorderClosedBySuccessfulSplit)
                {
                    UpdateTasksForSplit();
                }
                else if (args.SaveChanges)
                {
                    // Playback effort is added before the task is saved, so it is included in this
                    // save.
                    SavePlaybackTime();
                    _task.OpenLocally = false;
                    _task.SaveChanges();
                }
            }
            catch (ApiException exception)
            {
                _logger.Error(exception);
            }
            finally
            {
                // This runs on every path, so the next task starts with no split flag and an
                // inactive error handler, and Initialise can run again.
                RecorderClosedBySuccessfulSplit = false;
                _errorHandler.Deactivate();
                _task = null;
            }
        }

        private void UpdateTasksForSplit()
        {
            // The parent's delete result goes first, followed by the split tasks, in a single
            // CommitTasks call. TasksToAddOnClose must have been set by the split event.
            var parentTask = UpdateParentTaskForSplit();
            UpdateChildTasksForSplit();
            var createdTasks = TasksToAddOnClose.ToList();
            createdTasks.Insert(0, parentTask);
            _taskService.CommitTasks(createdTasks);
        }

        private Task UpdateParentTaskForSplit()
        {
            // The parent is marked closed and updated before its delete, and the Task returned by
            // Delete is what gets committed.
            _task.OpenLocally = false;
            _task.Update();
            return _taskService.Delete(_task.TaskModel.Id);
        }

        private void UpdateChildTasksForSplit()
        {
            // Each created task is marked as not open locally and updated through the task service
            // before the commit.
            foreach (Task tasksToAddOnClose in TasksToAddOnClose)
            {
                tasksToAddOnClose.OpenLocally = false;
                _taskService.Update(tasksToAddOnClose);
            }
        }

        private void CloseRecording(ref IRecording recording)
        {
            if (recording != null)
            {
                // A failure while unsubscribing is logged with any COM error code, but the
                // recording is still disposed and the caller's variable is still nulled.
                try
                {
                    Unsubscribe(recording);
                }
                catch (Exception ex)
                {
                    LogException(ex, "Failed to unsubscribe from recording events");
                }
                finally
                {
                    recording.Dispose();
                    recording = null;
                }
            }
        }

        private void LoadSettings()
        {
            try
            {
                // The expander state is stored locally under its own key. A read failure leaves
                // IsExpanded false and is only logged.
                IsExpanded = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.AudioControlsExpander);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void SaveSettings()
        {
            try
            {
                // Mirrors LoadSettings: a write failure is logged and does not stop the close.
                _userSettingsService.SetLocalSetting(UserSettingKeys.AudioControlsExpander, IsExpanded);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void LogException(Exception ex, string message)
        {
            // COM errors get their error code appended as eight hex digits, so an ErrorCode of 5
            // adds "hr = 0x00000005" to the message.
            if (ex is COMException comEx)
            {
                message = $"{message} : hr = 0x{comEx.ErrorCode:X8}";
            }

            _logger.Error(ex, message);
        }

        private void SavePlaybackTime()
        {
            if (_task != null)
            {
                // The stopwatch is stopped first, so Elapsed is final when it is added to the
                // task.
                _playbackStopwatch.Stop();
                _task.AddEffort(_playbackStopwatch.Elapsed);
            }
        }

        private void UpdateRecordingDetails()
        {
            // Called from the State setter after both _previousState and _state are set. Entering
            // Recording stores the start, and leaving it publishes the span. Starting at 300 and
            // stopping at 450 gives a RecordingLength of 150 with StartingPosition 300.
            if (_state == State.Recording)
            {
                _recordingStartPosition = AudioPosition;
            }
            else if (_state != State.Recording && _previousState == State.Recording)
            {
                _eventAggregator.GetEvent<RecorderRecordCompleteEvent>().Publish(
                    new RecorderRecordCompleteEventArgs
                    {
                        RecordingMode = (int)RecordMode,
                        RecordingLength = AudioPosition - _recordingStartPosition,
                        StartingPosition = _recordingStartPosition
                    });
            }
        }

        private void OnAudioControlsShortcutKeyPressed(AudioControlsOperationEventArgs args)
        {
            // A null operation is ignored. Each transport case needs a loaded recording, and
            // unmatched values fall through without effect.
            if (args.AudioControlsOperation != null)
            {
                var audioControlsOperation = (AudioControlsOperation)args.AudioControlsOperation;
                switch (audioControlsOperation)
                {
                    case AudioControlsOperation.Stop:
                        if (_recording != null) { Stop(true); }
                        break;
                    case AudioControlsOperation.Record:
                        if (_recording != null) { ToggleRecord(); }
                        break;
                    case AudioControlsOperation.Play:
                        if (_recording != null) { TogglePlay(); }
                        break;
                    case AudioControlsOperation.Rewind:
                        if (_recording != null) { Rewind(); }
                        break;
                    case AudioControlsOperation.FastForward:
                        if (_recording != null) { FastForward(); }
                        break;
                    case AudioControlsOperation.JumpToStart:
                        if (_recording != null) { JumpToStart(); }
                        break;
                    case AudioControlsOperation.JumpToEnd:
                        if (_recording != null) { JumpToEnd(); }
                        break;
                    case AudioControlsOperation.RecordMode:
                        {
                            // The shortcut has no button mode, so passing null toggles between
                            // Insert and Overtype.
                            if (CanSetRecordMode(null))
                            {
                                SetRecordMode(null);
                            }
                            break;
                        }
                }
            }
        }

        private void SetPasswordProtected(TaskProtectionToggleEventArgs args)
        {
            // Assumes a recording and voice file are loaded. Nothing changes unless the recording
            // reports success.
            var success = _recording.SetPasswordProtected(args.IsSecuring);

            if (success)
            {
                _task.Confidential = args.IsSecuring;

                // Unlike recording, this bumps the version on every successful toggle, whatever
                // the file's current action.
                _file.Version++;
                _file.Action = TalraLio_ActionConstants.MODIFIED;

                // The telemetry message only records the direction of the change.
                var message = args.IsSecuring ? "Set password" : "Remove password";
                var telemetryArgs = new TelemetryPasswordProtectEventArgs(message);
                _eventAggregator.GetEvent<TelemetryPasswordProtectEvent>().Publish(telemetryArgs);
            }
        }
    }
}
