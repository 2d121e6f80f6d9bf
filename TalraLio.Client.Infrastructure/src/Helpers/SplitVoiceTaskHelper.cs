/*
 * Holds the settings and state for splitting a voice task into parts, and decides when a split may
 * be offered or run. The constructor reads the initial online state from the session and
 * subscribes to connection changes, folder selection and split completion. Those events update
 * OkToClick, SelectedFolder and CurrentlySplitting. HasActionRight, VerifyFolder and VerifyTask
 * decide whether a split is offered. VerifyTaskViewModel records TaskToSplit, which the completion
 * handler later uses to publish the deleted event. Action refuses to run while offline and
 * otherwise waits on the base class's AsyncAction.
 */
namespace TalraLio.Client.Infrastructure.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using ActionHelpers;
    using API;
    using API.Comms.Session;
    using API.Comms.Session.States;
    using API.Model;
    using API.Services.Interfaces;
    using TalraLio.Client.Infrastructure.Events;
    using TalraLio.Client.Models;
    using TalraLio.Core;
    using TalraLio.Interop2;
    using TalraLio.NetCommon;
    using Common.Infrastructure;
    using Common.Infrastructure.Events;
    using Common.Infrastructure.Helpers;
    using Common.Infrastructure.Interaction.Helpers;
    using Common.Infrastructure.Interaction.Models;
    using Common.Infrastructure.Interfaces;
    using Common.UI;
    using Forms;
    using Logging;
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Properties;

    public class SplitVoiceTaskHelper : OpenHelper, ISplitVoiceTaskHelper
    {
        #region Private Fields

        private readonly ISession _session;

        private readonly IEventAggregator _eventAggregator;

        private readonly IUserRightService _userRightService;

        private readonly IThreadOptionProvider _threadOptionProvider;

        private readonly IErrorDispatcher _notificationDispatcher;

        /// <summary>
        /// This default is the third entry of OverlapOptions (2 × OverlapIncrement).
        /// </summary>
        private const int DefaultOverlapValue = 10;

        private const int DefaultNumberOfPartsValue = 2;

        /// <summary>
        /// Step between overlap choices, giving 0, 5, 10, … 30.
        /// </summary>
        private const int OverlapIncrement = 5;

        /// <summary>
        /// Starts at 0, not at DefaultOverlapValue; the defaults are exposed separately and are not
        /// copied here.
        /// </summary>
        private int _overlap;

        /// <summary>
        /// Starts at 0, not at DefaultNumberOfPartsValue.
        /// </summary>
        private int _numberOfParts;

        /// <summary>
        /// Shared by OkToClick and Action, so a connection change both updates the UI flag and
        /// gates whether a split can run.
        /// </summary>
        private bool _currentlyOnline;

        private Guid _idOfTaskLastSplit;

        #endregion

        #region Constructors & Destructors

        public SplitVoiceTaskHelper(
            ISession session,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            IErrorDispatcher notificationDispatcher,
            ITaskValidator[] taskValidators,
            IDownloadManager downloadManager,
            ITaskWindowStateService taskWindowStateHelper)
            : base(session, eventAggregator, notificationDispatcher, taskValidators, downloadManager, taskWindowStateHelper)
        {
            _eventAggregator = eventAggregator;
            _session = session;
            _userRightService = _session.GetService<IUserRightService>();
            _threadOptionProvider = threadOptionProvider;
            _notificationDispatcher = notificationDispatcher;

            // The helper counts as online when there is no session info yet, or when the state is
            // Connected or Active.
            _currentlyOnline = session.SessionInfo == null || session.SessionInfo.State is State.Connected or State.Active;
            SubscribeToEvents(session);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets the default value in the number of parts list
        /// </summary>
        public int DefaultNumberOfParts
        {
            get;
        } = DefaultNumberOfPartsValue;

        public int DefaultOverlap
        {
            get;
        } = DefaultOverlapValue;

        /// <summary>
        ///   Gets the list of available number of parts to split a task into.
        /// </summary>
        public IEnumerable<int> NumberOfPartsOptions
        {
            get;
        } = Enumerable.Range(2, (20 - 2) + 1);

        public IEnumerable<int> OverlapOptions
        {
            // A deferred query holding seven values, 0 through 30 in steps of 5. It is recomputed
            // on each enumeration.
            get;
        } = Enumerable.Range(0, 7).Select(x => OverlapIncrement * x);


        public int NumberOfParts
        {
            get { return _numberOfParts; }

            set { _numberOfParts = value; }
        }

        public Folder SelectedFolder
        {
            get;

            set;
        }

        /// <summary>
        /// Setting this also changes whether Action proceeds, because it writes the same field.
        /// </summary>
        public bool OkToClick
        {
            get
            {
                return _currentlyOnline;
            }

            set
            {
                _currentlyOnline = value;
            }
        }

        public bool CurrentlySplitting { get; set; }

        public int Overlap
        {
            get { return _overlap; }

            set { _overlap = value; }
        }

        public ITaskViewModel TaskToSplit { get; private set; }

        /// <summary>
        /// While offline, dispatches InformationServicesError for TaskAction.Split and returns it
        /// without attempting the split. Otherwise the calling thread blocks until the base
        /// AsyncAction finishes.
        /// </summary>
        public override ErrorCode? Action(API.Model.Task task)
        {
            if (!_currentlyOnline)
            {
                ErrorCode errorCode = ErrorCode.InformationServicesError;
                _notificationDispatcher.DispatchTaskError(task, errorCode, TaskAction.Split);
                return errorCode;
            }
            return AsyncAction(task, true).Result;
        }

        /// <summary>
        /// Stores the task first, whatever the result. It returns false, after publishing an
        /// informational notification, only when the task's Id equals a non-empty recorded
        /// last-split id.
        /// </summary>
        public bool VerifyTaskViewModel(ITaskViewModel taskViewModel)
        {
            TaskToSplit = taskViewModel;
            bool everythingIsFineForCurrentTask = (_idOfTaskLastSplit != Guid.Empty) &&
                                                  (_idOfTaskLastSplit == taskViewModel.Id);
            if (everythingIsFineForCurrentTask)
            {
                _eventAggregator.GetEvent<NotificationEvent>().Publish(new DetailedNotification
                                                                       {
                                                                           Title = Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                                                                           Caption = Resources.UnableToSplitCaption,
                                                                           Content = Resources.SplitTasksCantBeOpened,
                                                                           MessageType = MessageType.Informational
                                                                       });
            }
            return !everythingIsFineForCurrentTask;
        }

        /// <summary>
        ///   Helper function that determines whether to add Split option from context menu of a task.
        /// </summary>
        public override bool HasActionRight()
        {
            // User needs to have some extra right for split task.
            return _userRightService.UserHasRight(PelriRo.UserRights.EnableSplitTask);
        }

        #endregion

        #region Private & Protected Methods

        /// <summary>
        /// The split-completion handler runs on the background thread option; the other two
        /// subscriptions use their defaults.
        /// </summary>
        private void SubscribeToEvents(ISession session)
        {
            session.ConnectionStatusChanged += Session_ConnectionStatusChanged;
            _eventAggregator.GetEvent<FolderSelectedEvent>().Subscribe(OnSelectedFolderChanged);
            _eventAggregator.GetEvent<SplitVoiceTaskCompletedEvent>()
                           .Subscribe(OnSplitVoiceTaskCompleted, _threadOptionProvider.Background);


        }
        /// <summary>
        /// Relies on TaskToSplit having been set by VerifyTaskViewModel before a successful split
        /// completes. CurrentlySplitting is cleared whether or not the split succeeded.
        /// </summary>
        private void OnSplitVoiceTaskCompleted(SplitVoiceTaskCompletedEventArgs args)
        {
            if (args.Success)
            {
                _eventAggregator.GetEvent<SplitVoiceTaskDeletedEvent>()
                                .Publish(new SplitVoiceTaskDeletedEventArgs
                                         {
                                             TaskId = TaskToSplit.Id
                                         });
            }
            CurrentlySplitting = false;
        }
        /// <summary>
        /// Any status other than Online disables the split action.
        /// </summary>
        private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            OkToClick = (args.ConnectionStatus == API.ConnectionStatus.Online);
        }

        private void OnSelectedFolderChanged(Folder folder)
        {
            SelectedFolder = folder;
        }

        /// <summary>
        /// Every folder type except Deleted, Myself and Archive allows splitting.
        /// </summary>
        public override bool VerifyFolder(TalraLioFolderType folderType)
        {
            return folderType != TalraLioFolderType.Deleted && folderType != TalraLioFolderType.Myself && folderType != TalraLioFolderType.Archive;
        }

        /// <summary>
        /// Returns true only for Dictation or Transcription tasks that are Draft, Pending or
        /// FailedSplit, or InProgress when VerifyLockedTask passes. A task with no Status gives a
        /// null statusId, matches none of these, and returns false.
        /// </summary>
        public override bool VerifyTask(API.Model.Task task)
        {
            if (task == null)
                return false;

            var statusId = task.Status?.Id;
            var taskType = (TaskType)task.TaskType;
            if (((statusId == PelriRo.DictationState.Draft) || (statusId == PelriRo.DictationState.Pending) ||
                (statusId == PelriRo.DictationState.FailedSplit) || ((statusId == PelriRo.DictationState.InProgress) &&
                                                                     VerifyLockedTask(task))))
            {
                if ((taskType == TaskType.Dictation) || (taskType == TaskType.Transcription))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///   Helper function that determines if current user has
        ///   opened the task.
        /// </summary>
        private bool VerifyLockedTask(API.Model.Task task)
        {
            // An unlocked task passes as well as one locked by the current user, so InProgress
            // tasks that nobody holds can still be split.
            return task == null || !task.LockedBy.HasValue || task.LockedBy.Equals(_session.UserId);
        }

        #endregion
    }
}
