/*
 * Drives the recorder window's layout from the attached task and the current recorder context, and
 * forwards recorder-wide events, commands and notifications. Initialise must run after
 * construction: it attaches the task, reads user rights, applies the saved or default size and
 * position, and starts time capture. The context manager then raises four events in turn:
 * requested, which hides the window; pre-changing, which records mini mode, saves the position and
 * turns off resize behaviour; changing, which hides or shows panels and stores the new context;
 * and changed, which reapplies the layout and shows the window again. Closing goes through the
 * global recorder close command. Closed publishes the close events, clears the task and
 * unregisters from client shutdown.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Commands;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    /// <summary>
    /// Every event-aggregator handler is filtered on a task being attached, so this view model only
    /// reacts to events between Initialise and OnClosed.
    /// </summary>
    public class RecorderShellViewModel : BindableBase, IRecorderShellViewModel, ICloseable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly INotificationService _notificationService;
        private readonly IUISettingsHelper _settingsHelper;
        private readonly IUserRightService _userRightService;
        private readonly IDeviceSettingsHelper _deviceSettingsHelper;
        private readonly IScreenCalculator _screenCalculator;
        private readonly IRecorderContextManager _recorderContextManager;
        private readonly IDispatcherProvider _dispatcherProvider;

        private ICommand _closingCommand;
        private ICommand _closedCommand;
        private ICommand _closeClientCommand;
        private ICommand _stateChangedCommand;
        private ICommand _toggleMiniModeCommand;
        private ICommand _shrinkCommand;
        private ICommand _expandCommand;
        private ICommand _audioControlsOperationCommand;
        private ITaskViewModel _task;
        private WindowState _windowState;
        private int _windowX;
        private int _windowY;
        private double _minHeight;
        private double _height;
        private double _minWidth;
        private double _width;
        private bool _hasTranscriptionText;
        private UISettings _uiSettings;
        private bool _miniMode;
        private bool _taskSupportsMiniMode;
        private bool _createIntegrationEnabled;
        /// <summary>
        /// Counts pinned side panels whose extra width pushed MinWidth past the current Width. Each
        /// later unpin shrinks Width back while this is above zero.
        /// </summary>
        private int _shouldDecreaseWidthOnUnpinCount;
        /// <summary>
        /// These starting values apply until Initialise calls SetWindowPosition.
        /// </summary>
        private ResizeMode _resizeMode = ResizeMode.CanMinimize;
        private SizeToContent _sizeToContent = SizeToContent.Height;
        private RecorderContext _currentContext;
        private bool _isResizeBehaviorEnabled;
        private bool _detailsActive;
        private ICommand _dragEnterCommand;
        private double _maxWidth;
        private bool _topmost;
        /// <summary>
        /// Starting with an empty delegate means RequestClose() cannot throw a null reference when
        /// nothing is subscribed.
        /// </summary>
        public event Action RequestClose = delegate { };
        /// <summary>
        /// Stays true unless CloseRecorder(false) is called. OnClosed passes it on in both the
        /// closed and telemetry events.
        /// </summary>
        private bool _saveChangesOnClose = true;
        public RecorderShellViewModel(IEventAggregator eventAggregator,
                                      ISession session,
                                      INotificationService notificationService,
                                      IThreadOptionProvider threadOptionProvider,
                                      IUISettingsHelper settingsHelper,
                                      IScreenCalculator screenCalculator,
                                      IDeviceSettingsHelper deviceSettingsHelper,
                                      IRecorderContextManager recorderContextManager,
                                      IDispatcherProvider dispatcherProvider)
        {
            _userRightService = session.GetService<IUserRightService>();
            _eventAggregator = eventAggregator;
            _notificationService = notificationService;
            _settingsHelper = settingsHelper;
            _screenCalculator = screenCalculator;
            _deviceSettingsHelper = deviceSettingsHelper;
            _recorderContextManager = recorderContextManager;
            _dispatcherProvider = dispatcherProvider;

            // Registers defaults for the three window keys before Initialise reads settings for
            // those same keys.
            SetDefaultPositionsAndSizes();

            // In Prism, false here means the aggregator keeps only a weak reference to the
            // subscriber. The filter drops events while Task is null. The close event is handled
            // on the publisher's thread option and the notification events on the UI thread
            // option.
            _eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(OnRecorderClosed, threadOptionProvider.Publisher, false, x => HasTask());
            _eventAggregator.GetEvent<CloseRecorderEvent>().Subscribe(RecorderCloseRequested, threadOptionProvider.UserInterface, false, x => HasTask());
            _eventAggregator.GetEvent<FileValidatorNotificationRequestEvent>().Subscribe(ShowNotification, threadOptionProvider.UserInterface, false, x => HasTask());
            _eventAggregator.GetEvent<FileValidatorConfirmationRequestEvent>().Subscribe(ShowConfirmation, threadOptionProvider.UserInterface, false, x => HasTask());
            _eventAggregator.GetEvent<FileValidatorYesNoCancelRequestEvent>().Subscribe(ShowYesNoCancelNotification, threadOptionProvider.UserInterface, false, x => HasTask());
            // Panel toggles only matter while SizeToContent is Manual, which is the transcription
            // layout. The other layouts size to their content.
            _eventAggregator.GetEvent<PanelToggledEvent>().Subscribe(OnPanelToggledEvent, threadOptionProvider.Publisher, false, x => HasTask() && SizeToContent == SizeToContent.Manual);

            // CloseClientCommand is cached in a field, so the same instance is registered here and
            // unregistered in OnClosed.
            GlobalClientCommands.CloseCommand.RegisterCommand(CloseClientCommand);

            // All four handlers are detached again in OnRecorderClosed.
            _recorderContextManager.ContextChangeRequested += RecorderContextManager_ContextChangeRequested;
            _recorderContextManager.PreContextChanging += RecorderContextManager_PreContextChanging;
            _recorderContextManager.ContextChanging += RecorderContextManager_ContextChanging;
            _recorderContextManager.ContextChanged += RecorderContextManager_ContextChanged;
        }

        /// <summary>
        /// Cleared in PreContextChanging and set again once ContextChanged has queued its
        /// dispatcher work, so anything bound to it is off while the window sizes change.
        /// </summary>
        public bool IsResizeBehaviorEnabled
        {
            get => _isResizeBehaviorEnabled;
            set
            {
                SetProperty(ref _isResizeBehaviorEnabled, value);
            }
        }

        public event EventHandler HideRequested;
        public event EventHandler ShowRequested;

        /// <summary>
        /// This also runs for this instance's own publish in OnClosed, because that publish happens
        /// before Task is set to null and so passes the HasTask filter.
        /// </summary>
        private void OnRecorderClosed(RecorderClosedEventArgs args)
        {
            _recorderContextManager.ContextChangeRequested -= RecorderContextManager_ContextChangeRequested;
            _recorderContextManager.PreContextChanging -= RecorderContextManager_PreContextChanging;
            _recorderContextManager.ContextChanging -= RecorderContextManager_ContextChanging;
            _recorderContextManager.ContextChanged -= RecorderContextManager_ContextChanged;
        }

        private void OnHideRequested(EventArgs args)
        {
            HideRequested?.Invoke(this, args);
        }

        private void OnShowRequested(EventArgs args)
        {
            ShowRequested?.Invoke(this, args);
        }

        /// <summary>
        /// Only left and right panels change the width. Example: MinWidth 800, Width 900, and a
        /// 250-wide panel is pinned. Since 1050 &gt; 900, the count becomes 1, and MinWidth 1050
        /// pushes Width up to 1050. On unpin, MinWidth drops back to 800 and Width drops back to
        /// 800. If Width had been 1200, the pin would not raise the count, and the unpin would
        /// leave Width at 1200.
        /// </summary>
        private void OnPanelToggledEvent(PanelToggledEventArgs args)
        {
            if (args.Position == Dock.Left || args.Position == Dock.Right)
            {
                if (args.PinnedOpen)
                {
                    if (MinWidth + args.WidthOrHeight > Width)
                    {
                        _shouldDecreaseWidthOnUnpinCount++;
                    }

                    MinWidth += args.WidthOrHeight;
                }
                else
                {
                    MinWidth -= args.WidthOrHeight;

                    if (_shouldDecreaseWidthOnUnpinCount > 0)
                    {
                        Width -= args.WidthOrHeight;
                        _shouldDecreaseWidthOnUnpinCount--;
                    }
                }
            }
        }

        /// <summary>
        /// X and Y are the centre point minus half the default width and height, so the recorder
        /// and proofread windows open centred on the primary screen.
        /// </summary>
        private void SetDefaultPositionsAndSizes()
        {
            System.Drawing.Point centrePoint = _screenCalculator.CalculateCentreOfPrimaryScreen(true);

            _settingsHelper.RegisterDefaultSettings(PelriRo.WindowPositioning.HubRecorder,
                new UISettingDefaultBehaviour
                {
                    Height = RecorderDefaults.MinHeightRecord,
                    Width = RecorderDefaults.DefaultWidthRecord,
                    DefaultX = (int)(centrePoint.X - (RecorderDefaults.DefaultWidthRecord / 2)),
                    DefaultY = (int)(centrePoint.Y - (RecorderDefaults.MinHeightRecord / 2))
                });

            // The mini window's default puts its right and bottom edges on the right and bottom
            // edges of the work area.
            _settingsHelper.RegisterDefaultSettings(PelriRo.WindowPositioning.HubRecorderMini,
                new UISettingDefaultBehaviour
                {
                    Height = RecorderDefaults.MinHeightMini,
                    Width = RecorderDefaults.MinWidthMini,
                    DefaultX = Convert.ToInt32(SystemParameters.WorkArea.Right - RecorderDefaults.MinWidthMini),
                    DefaultY = Convert.ToInt32(SystemParameters.WorkArea.Bottom - RecorderDefaults.MinHeightMini)
                });

            _settingsHelper.RegisterDefaultSettings(PelriRo.WindowPositioning.HubRecorderProofread,
                new UISettingDefaultBehaviour
                {
                    Height = RecorderDefaults.MinHeightProof,
                    Width = RecorderDefaults.MinWidthProof,
                    DefaultX = (int)(centrePoint.X - (RecorderDefaults.MinWidthProof / 2)),
                    DefaultY = (int)(centrePoint.Y - (RecorderDefaults.MinHeightProof / 2))
                });
        }

        /// <summary>
        /// The order matters. SetWindowPosition and both Verify methods read _task.
        /// CalculateMinWidth reads _createIntegrationEnabled, so VerifyUserRights must run before
        /// SetWindowPosition. Passing true lets a saved MiniMode flag reopen the recorder in mini
        /// mode.
        /// </summary>
        public void Initialise(ITaskViewModel taskViewModel)
        {
            Task = taskViewModel;

            VerifyUserRights();
            VerifyMiniModeSupport();

            SetWindowPosition(true);

            Task.StartTimeCapture();
        }

        /// <summary>
        /// Transcription takes priority over split, and split takes priority over mini or default.
        /// Mini is chosen only when mini mode is on and the task supports it. Shrink and Expand
        /// publish false as the second argument, and this method publishes true.
        /// </summary>
        public void UpdateContextView()
        {
            if (_task != null && _task.ViewMode.HasFlag(TaskViewMode.HasTranscription))
            {
                _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.Proofreading, true));
            }
            else if (_task != null && _task.ViewMode.HasFlag(TaskViewMode.Split))
            {
                _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.Split, true));
            }
            else
            {
                var context = _miniMode && _taskSupportsMiniMode ? RecorderContext.Mini : RecorderContext.Default;
                _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(context, true));
            }
        }

        /// <summary>
        /// Mini mode wins regardless of proofing. Proofreading has a wider minimum when the
        /// create-integration right is held.
        /// </summary>
        private double CalculateMinWidth(bool proofing)
        {
            if (_miniMode)
            {
                return RecorderDefaults.MinWidthMini;
            }

            if (proofing)
            {
                if (!_createIntegrationEnabled)
                {
                    return RecorderDefaults.MinWidthProof;
                }
                else
                {
                    return RecorderDefaults.MinWidthProofCreateEnabled;
                }
            }
            else
            {
                return RecorderDefaults.MinWidthRecord;
            }
        }

        /// <summary>
        /// Applies one of two layouts. With transcription, the window is sized manually, resizable
        /// with a grip, restored to its saved size and maximized state, and never topmost.
        /// Otherwise it sizes to its content, can only be minimised, and is topmost in mini mode.
        /// The saved MiniMode flag is honoured only while initialising. After that, the current
        /// mini mode, set by PreContextChanging, picks the settings key.
        /// </summary>
        private void SetWindowPosition(bool windowIntialising)
        {
            // _uiSettings ends up as the settings object of the layout just applied, so
            // SaveWindowPosition writes back to that layout.
            _uiSettings = null;
            if (_task != null && _task.ViewMode.HasFlag(TaskViewMode.HasTranscription))
            {
                // Once this is true, SaveWindowPosition also stores the size and the maximized
                // state.
                _hasTranscriptionText = true;
                _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.HubRecorderProofread);

                MinHeight = RecorderDefaults.MinHeightProof;
                // MinWidth is set before the saved Width here, so the saved Width is assigned
                // last.
                MinWidth = CalculateMinWidth(true);
                SizeToContent = SizeToContent.Manual;
                Height = _uiSettings.Height;
                Width = _uiSettings.Width;
                MaxWidth = SystemParameters.VirtualScreenWidth;
                ResizeMode = ResizeMode.CanResizeWithGrip;
                WindowState = _uiSettings.Maximized ? WindowState.Maximized : WindowState.Normal;
                Topmost = false;
            }
            else
            {
                _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.HubRecorder);

                if (_miniMode || (windowIntialising && _uiSettings.MiniMode))
                {
                    _miniMode = true;
                    _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.HubRecorderMini);
                }

                // Normal is set before the sizes because the Height and Width setters ignore
                // writes while maximized.
                WindowState = WindowState.Normal; ;
                SizeToContent = SizeToContent.WidthAndHeight;

                MinHeight = _miniMode ? RecorderDefaults.MinHeightMini : RecorderDefaults.MinHeightRecord; ;
                Height = _uiSettings.Height;
                Width = _uiSettings.Width;
                // Here MinWidth is applied after the saved Width, so its setter raises a smaller
                // saved width to the minimum. MaxWidth below gets the same value CalculateMinWidth
                // returns, so this layout's width is held at one value.
                MinWidth = CalculateMinWidth(false);
                MaxWidth = _miniMode ? RecorderDefaults.MinWidthMini : RecorderDefaults.MinWidthRecord;
                ResizeMode = ResizeMode.CanMinimize;
                Topmost = _miniMode;
            }

            // The saved X and Y are combined with the current size, truncated to int, and checked
            // against the screens.
            var screenPosition = new Rectangle(_uiSettings.WindowX, _uiSettings.WindowY, (int)Width, (int)Height);

            var windowInView = _screenCalculator.IsWindowInView(screenPosition);

            // A non-mini window that is out of view is recentred on the primary screen. A mini
            // window keeps its saved position even when out of view.
            if (!_miniMode && !windowInView)
            {
                _screenCalculator.CenterOnPrimary(ref screenPosition);
            }

            WindowPositionX = screenPosition.X;
            WindowPositionY = screenPosition.Y;
        }

        /// <summary>
        /// Does nothing before Initialise, while _uiSettings is null. Position and the mini flag
        /// are always copied into the settings object. Size and maximized state are copied only
        /// once a transcription layout has been applied.
        /// </summary>
        private void SaveWindowPosition()
        {
            if (_uiSettings != null)
            {
                _uiSettings.WindowX = _windowX;
                _uiSettings.WindowY = _windowY;
                _uiSettings.MiniMode = _miniMode;
                if (_hasTranscriptionText)
                {
                    _uiSettings.Maximized = _windowState == WindowState.Maximized;
                    _uiSettings.Height = _height;
                    _uiSettings.Width = _width;
                }
            }
        }

        /// <summary>
        /// Hides the window for every change except the initial one. ContextChanged shows it again
        /// under the same condition.
        /// </summary>
        private void RecorderContextManager_ContextChangeRequested(object sender, ContextChangeEventArgs args)
        {
            if (!args.IsInitializing)
            {
                OnHideRequested(EventArgs.Empty);
            }
        }

        /// <summary>
        /// MiniMode is set to the target context before saving. For example, shrinking from the
        /// default layout writes MiniMode true into the recorder settings, which
        /// SetWindowPosition(true) reads on the next open.
        /// </summary>
        private void RecorderContextManager_PreContextChanging(object sender, ContextChangeEventArgs e)
        {
            MiniMode = e.Context == RecorderContext.Mini;

            SaveWindowPosition();
            IsResizeBehaviorEnabled = false;
        }

        /// <summary>
        /// Relies on PreContextChanging having already set MiniMode. CurrentContext must be
        /// assigned last, because WasSplitMode compares against the previous context. Entering
        /// split hides all four sides. Leaving split shows them again. Any other change hides left
        /// and right in mini mode and shows them otherwise.
        /// </summary>
        private void RecorderContextManager_ContextChanging(object sender, ContextChangeEventArgs args)
        {
            if (IsSplitMode(args.Context))
            {
                UpdatePanelsForSplitMode();
            }
            else
            {
                if (WasSplitMode())
                {
                    UndoPanelChangesForSplitMode();
                }
                else
                {
                    _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
                    {
                        Hide = MiniMode,
                        PanelsToHide = PanelSidesFlags.Left | PanelSidesFlags.Right
                    });
                }
            }

            CurrentContext = args.Context;
        }

        /// <summary>
        /// Passing false means the saved MiniMode flag is ignored and the layout follows the
        /// current mode.
        /// </summary>
        private void RecorderContextManager_ContextChanged(object sender, ContextChangeEventArgs e)
        {
            SetWindowPosition(false);

            if (!e.IsInitializing)
            {
                OnShowRequested(EventArgs.Empty);
            }

            // Queued at Render priority, so it runs after dispatcher work already queued at higher
            // priority, not during the size changes above.
            _dispatcherProvider.GetDispatcher().InvokeAsync(() => IsResizeBehaviorEnabled = true, DispatcherPriority.Render);
        }

        public RecorderContext CurrentContext
        {
            get { return _currentContext; }
            set
            {
                _currentContext = value;
                OnPropertyChanged(() => CurrentContext);
            }
        }

        /// <summary>
        /// No equality check: every set raises all three notifications, because CanShrink and
        /// CanExpand derive from MiniMode.
        /// </summary>
        public bool MiniMode
        {
            get { return _miniMode; }
            set
            {
                _miniMode = value;
                OnPropertyChanged(() => MiniMode);
                OnPropertyChanged(() => CanShrink);
                OnPropertyChanged(() => CanExpand);
            }
        }

        /// <summary>
        /// Both CanShrink and CanExpand are false when the task does not support mini mode.
        /// Otherwise exactly one of them is true.
        /// </summary>
        public bool CanShrink
        {
            get { return !MiniMode && _taskSupportsMiniMode; }
        }

        public bool CanExpand
        {
            get { return MiniMode && _taskSupportsMiniMode; }
        }

        public ITaskViewModel Task
        {
            get { return _task; }
            private set
            {
                _task = value;
                OnPropertyChanged(() => Task);
            }
        }

        public bool DetailsActive
        {
            get { return _detailsActive; }
            set
            {
                _detailsActive = value;
                OnPropertyChanged(() => DetailsActive);
            }
        }

        /// <summary>
        /// Each command is created on first read and cached, so bindings and registrations always
        /// get the same instance.
        /// </summary>
        public ICommand ClosingCommand
        {
            get { return _closingCommand ?? (_closingCommand = new DelegateCommand<CancelEventArgs>(OnClosing)); }
        }

        public ICommand ClosedCommand
        {
            get { return _closedCommand ?? (_closedCommand = new DelegateCommand<EventArgs>(OnClosed)); }
        }

        public ICommand CloseClientCommand
        {
            get { return _closeClientCommand ?? (_closeClientCommand = new DelegateCommand<BeginShutdownEventArgs>(OnCloseClient)); }
        }

        public ICommand ToggleMiniModeCommand
        {
            get { return _toggleMiniModeCommand ?? (_toggleMiniModeCommand = new DelegateCommand(ToggleMiniMode)); }
        }

        public ICommand ShrinkCommand
        {
            get { return _shrinkCommand ?? (_shrinkCommand = new DelegateCommand(Shrink)); }
        }

        public ICommand ExpandCommand
        {
            get { return _expandCommand ?? (_expandCommand = new DelegateCommand(Expand)); }
        }

        public ICommand AudioControlsOperationCommand =>
            _audioControlsOperationCommand ?? (_audioControlsOperationCommand = new DelegateCommand<AudioControlsOperation?>(OnAudioControlsOperationExecuted));

        /// <summary>
        /// A null operation is ignored and nothing is published.
        /// </summary>
        private void OnAudioControlsOperationExecuted(AudioControlsOperation? audioControlsOperation)
        {
            if (audioControlsOperation.HasValue)
            {
                _eventAggregator.GetEvent<AudioControlsOperationEvent>().Publish(
                    new AudioControlsOperationEventArgs(audioControlsOperation));
            }
        }

        private void RecorderCloseRequested(CloseRecorderEventArgs obj)
        {
            RequestClose();
        }

        /// <summary>
        /// Closing can be cancelled by the global recorder close command, and it is cancelled
        /// outright when that command cannot execute.
        /// </summary>
        private void OnClosing(CancelEventArgs e)
        {
            ExecuteGlobalRecorderClose(e);
        }

        /// <summary>
        /// The closed events go out while Task is still set, so filtered subscribers, including
        /// this one, still receive them. Clearing Task afterwards makes every filtered subscription
        /// ignore later events.
        /// </summary>
        private void OnClosed(EventArgs args)
        {
            Task?.StopTimeCapture();
            _eventAggregator.GetEvent<RecorderClosedEvent>().Publish(new RecorderClosedEventArgs(_saveChangesOnClose));
            _eventAggregator.GetEvent<TelemetryTaskClosedEvent>().Publish(new TelemetryTaskClosedEventArgs(_saveChangesOnClose, Task?.TaskModel));

            CreateNewDictationIfRequired(Task as IDraftTaskViewModel);

            DetailsActive = false;
            Task = null;

            GlobalClientCommands.CloseCommand.UnregisterCommand(CloseClientCommand);
        }

        /// <summary>
        /// Client shutdown only saves the window position, into the current settings object.
        /// </summary>
        private void OnCloseClient(BeginShutdownEventArgs args)
        {
            SaveWindowPosition();
        }

        /// <summary>
        /// Execute receives the same CancelEventArgs, so the global command can veto the close. A
        /// close that goes ahead sends any draft marked SendOnClose and saves the position. A
        /// cancelled close clears SendOnClose, so CreateNewDictationIfRequired in OnClosed only
        /// sees it set when the close went ahead.
        /// </summary>
        private void ExecuteGlobalRecorderClose(CancelEventArgs cancelEvent)
        {
            if (GlobalRecorderCommands.CloseCommand.CanExecute(null))
            {
                GlobalRecorderCommands.CloseCommand.Execute(cancelEvent);
            }
            else
            {
                cancelEvent.Cancel = true;
            }

            IDraftTaskViewModel draft = Task as IDraftTaskViewModel;

            if (!cancelEvent.Cancel)
            {
                if (draft != null && draft.SendOnClose)
                {
                    draft.Send();
                }
                SaveWindowPosition();
            }
            else
            {
                if (draft != null && draft.SendOnClose)
                {
                    draft.SendOnClose = false;
                }
            }
        }

        /// <summary>
        /// A new work-type task is published only when all three hold: the draft was sent on close,
        /// the device-specific NewOnSend value is true, and the user has the FileNew right.
        /// </summary>
        private void CreateNewDictationIfRequired(IDraftTaskViewModel draft)
        {
            if (draft != null && draft.SendOnClose)
            {
                var newOnSend = _deviceSettingsHelper.GetDeviceSpecificPropertyValue("NewOnSend", false);

                if (newOnSend && _userRightService.UserHasRight(PelriRo.UserRights.FileNew))
                {
                    _eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = TaskType.WorkType });
                }
            }
        }

        public ICommand DragEnterCommand => _dragEnterCommand ?? (_dragEnterCommand = new DelegateCommand(OnDragEnter));

        private void OnDragEnter()
        {
            GlobalRecorderCommands.ShowAttachment.Execute(null);
        }

        /// <summary>
        /// The flag is stored before RequestClose, so it is already in place when OnClosed
        /// publishes it.
        /// </summary>
        public void CloseRecorder(bool saveChanges = true)
        {
            _saveChangesOnClose = saveChanges;
            RequestClose();
        }

        private void ShowNotification(INotification notification)
        {
            _notificationService.RaiseNotification(notification);
        }

        private void ShowConfirmation(IConfirmation confirmation)
        {
            _notificationService.RaiseConfirmation(confirmation);
        }

        private void ShowYesNoCancelNotification(IYesNoCancelNotification notification)
        {
            _notificationService.RaiseYesNoCancel(notification);
        }

        public ICommand StateChangedCommand
        {
            get { return _stateChangedCommand ?? (_stateChangedCommand = new DelegateCommand(StateChanged)); }
        }

        /// <summary>
        /// Maximized switches to plain CanResize. Restoring gives a grip only in the transcription
        /// layout. In the recording layout, restoring leaves ResizeMode unchanged.
        /// </summary>
        private void StateChanged()
        {
            if (WindowState == WindowState.Maximized)
            {
                ResizeMode = ResizeMode.CanResize;
            }
            else if (_hasTranscriptionText)
            {
                ResizeMode = ResizeMode.CanResizeWithGrip;
            }
        }

        private bool HasTask()
        {
            return Task != null;
        }

        public ResizeMode ResizeMode
        {
            get { return _resizeMode; }
            private set
            {
                _resizeMode = value;
                OnPropertyChanged(() => ResizeMode);
            }
        }

        public SizeToContent SizeToContent
        {
            get { return _sizeToContent; }
            private set
            {
                _sizeToContent = value;
                OnPropertyChanged(() => SizeToContent);
            }
        }

        public WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                _windowState = value;
                OnPropertyChanged(() => WindowState);
            }
        }

        public int WindowPositionX
        {
            get { return _windowX; }
            set
            {
                _windowX = value;
                OnPropertyChanged(() => WindowPositionX);
            }
        }

        public int WindowPositionY
        {
            get { return _windowY; }
            set
            {
                _windowY = value;
                OnPropertyChanged(() => WindowPositionY);
            }
        }

        public double MinHeight
        {
            get { return _minHeight; }
            private set
            {
                _minHeight = value;
                OnPropertyChanged(() => MinHeight);
            }
        }

        /// <summary>
        /// Writes are ignored while maximized, so _height and _width keep the last normal size,
        /// which SaveWindowPosition stores next to the Maximized flag.
        /// </summary>
        public double Height
        {
            get => _height;
            set
            {
                if (WindowState != WindowState.Maximized)
                {
                    _height = value;
                    OnPropertyChanged(() => Height);
                }
            }
        }

        /// <summary>
        /// The Width raise goes through the Width setter, so it too is skipped while maximized.
        /// </summary>
        public double MinWidth
        {
            get { return _minWidth; }
            private set
            {
                _minWidth = value;
                if (Width < _minWidth) Width = _minWidth;
                OnPropertyChanged(() => MinWidth);
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                if (WindowState != WindowState.Maximized)
                {
                    _width = value;
                    OnPropertyChanged(() => Width);
                }
            }
        }

        public double MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                _maxWidth = value;
                OnPropertyChanged(() => MaxWidth);
            }
        }

        /// <summary>
        /// Pack-style path to an icon resource in the recorder module assembly.
        /// </summary>
        public string IconPath => "/TalraLio.Client.Module.Recorder;component/Resources/Voice-Icon-32x32.png";

        public bool Topmost
        {
            get { return _topmost; }
            set
            {
                _topmost = value;
                OnPropertyChanged(() => Topmost);
            }
        }

        /// <summary>
        /// These interaction requests come from the notification service, which the three file
        /// validator handlers raise through.
        /// </summary>
        public IInteractionRequest NotificationRequest => _notificationService.NotificationRequest;
        public IInteractionRequest ConfirmationRequest => _notificationService.ConfirmationRequest;
        public IInteractionRequest ConfirmationYesNoRequest => _notificationService.ConfirmationYesNoRequest;

        /// <summary>
        /// Mini mode needs Secretaries membership, an attached task without the transcription flag,
        /// a task that is not a draft, and no FeeEarners membership. A user in both groups gets
        /// false.
        /// </summary>
        private void VerifyMiniModeSupport()
        {
            var isDraft = Task is IDraftTaskViewModel;

            _taskSupportsMiniMode = _userRightService.UserHasRight(PelriRo.GroupMembershipRights.Secretaries)
                && _task != null
                && (_task.ViewMode & TaskViewMode.HasTranscription) == 0 && !isDraft
                && !_userRightService.UserHasRight(PelriRo.GroupMembershipRights.FeeEarners);

            OnPropertyChanged(() => CanShrink);
            OnPropertyChanged(() => CanExpand);
        }

        private void VerifyUserRights()
        {
            _createIntegrationEnabled = _userRightService.UserHasRight(PelriRo.UserRights.EnableTalraLioCreateIntegration);
        }

        /// <summary>
        /// Does nothing when mini mode is unsupported. Shrink and Expand do not check this
        /// themselves.
        /// </summary>
        private void ToggleMiniMode()
        {
            if (_taskSupportsMiniMode)
            {
                if (_miniMode)
                {
                    Expand();
                }
                else
                {
                    Shrink();
                }
            }
        }

        /// <summary>
        /// Only publishes the request. MiniMode and the layout change later, in the context-manager
        /// handlers.
        /// </summary>
        private void Shrink()
        {
            _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.Mini, false));
        }

        private void Expand()
        {
            _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.Default, false));
        }

        private bool IsSplitMode(RecorderContext context)
        {
            return context == RecorderContext.Split;
        }

        private bool WasSplitMode()
        {
            return CurrentContext == RecorderContext.Split;
        }

        /// <summary>
        /// In mini mode only the bottom panel is shown again, so left and right stay hidden as the
        /// non-split mini path expects.
        /// </summary>
        private void UndoPanelChangesForSplitMode()
        {
            var panelsToHide = MiniMode ? PanelSidesFlags.Bottom : PanelSidesFlags.Left | PanelSidesFlags.Right | PanelSidesFlags.Top | PanelSidesFlags.Bottom;
            _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
            {
                Hide = false,
                PanelsToHide = panelsToHide
            });
        }

        private void UpdatePanelsForSplitMode()
        {
            _eventAggregator.GetEvent<HidePanelEvent>().Publish(new HidePanelEventArgs
            {
                Hide = true,
                PanelsToHide = PanelSidesFlags.Left | PanelSidesFlags.Right | PanelSidesFlags.Top | PanelSidesFlags.Bottom
            });
        }
    }
}
