/*
 * Wraps one Folder model as a node in the task-list folder tree and exposes its fields to the view
 * as change-notifying properties. Assigning Folder copies the model's fields onto the node through
 * UpdateViewModel, and only when one of the compared fields differs. The node also derives whether
 * tasks may be dropped on it, whether it can be subscribed to, and a short text for a length in
 * milliseconds. It writes expansion and subscription changes back into the same Folder object, and
 * sends subscription changes and task copies to the session's folder and task services.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Module.TaskList.Events;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Tree node for one folder; base members such as Parent, Order, Name, Visible, IsSelected and
    /// _state come from TreeViewItemViewModel.
    /// </summary>
    public class FolderViewModel : TreeViewItemViewModel, IFolderViewModel
    {
        private readonly IFolderRightsManager _folderRightsManager;
        private readonly IUserRightService _userRightService;
        private readonly IFolderService _folderService;
        private readonly ITaskService _taskService;
        private readonly INotificationDispatcher _notificationDispatcher;
        private readonly ICursorManager _cursorManager;
        private Guid _id;
        private Folder _folder;
        private int _count;
        private TalraLioFolderType _folderType;
        private bool _isUserFolder;
        private bool _folderContainsErrors;
        private bool _subscribed;
        private ICommand _subscribeCommand;
        private bool _canDrop;
        /// <summary>
        /// Backing value for LengthInMilliseconds; Length formats it on every read.
        /// </summary>
        private long _lengthInMilliseconds;

        public FolderViewModel(
            Folder folder,
            ITreeViewItemViewModel parent,
            ITreeViewItemState state,
            IFolderRightsManager folderRightsManager,
            IEventAggregator eventAggregator,
            INotificationDispatcher notificationDispatcher,
            ISession session,
            ICursorManager cursorManager)
            : base(state)
        {
            _cursorManager = cursorManager;

            _folderRightsManager = folderRightsManager;
            // CanSubscribe is computed, so it is re-announced whenever the subscription right
            // changes, without storing anything.
            eventAggregator.GetEvent<FolderSubscriptionRightChangedEvent>().Subscribe(x => { OnPropertyChanged(() => CanSubscribe); });
            _folderService = session.GetService<IFolderService>();
            _taskService = session.GetService<ITaskService>();
            _userRightService = session.GetService<IUserRightService>();
            _notificationDispatcher = notificationDispatcher;

            // Folder must be assigned before FolderCanBeDropTarget runs below, because that check
            // reads _folder.
            Folder = folder;
            Parent = parent;
            Id = folder.Id;

            // Only folders that pass the drop-target check listen for rights changes, so other
            // folders keep CanDrop false for their lifetime.
            if (FolderCanBeDropTarget())
            {
                _userRightService.RightsModified += OnRightsModified;
                CanDrop = _userRightService.UserHasRight(NetCommon.PelriRo.UserRights.DragDropSecs);
            }
        }

        public Guid Id
        {
            get => _id;
            private set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(() => Id);
                }
            }
        }

        public Guid ParentId { get; private set; }

        public Guid? OwnerId => _folder.OwnerId;

        public Folder Folder
        {
            get => _folder;
            set
            {
                // The model is replaced only if it is null on either side or one of the listed
                // fields differs. Any other field, such as Order, does not trigger an update on
                // its own.
                if ((value == null ||
                     _folder == null ||
                     value.Id != _folder.Id ||
                     value.ParentId != _folder.ParentId ||
                     value.Name != _folder.Name ||
                     value.FolderType != _folder.FolderType ||
                     value.IsUserFolder != _folder.IsUserFolder ||
                     value.Visible != _folder.Visible ||
                     value.OwnerId != _folder.OwnerId ||
                     value.ReceiveNotifications != _folder.ReceiveNotifications ||
                     value.IsExpanded != _folder.IsExpanded))
                {
                    _folder = value;
                    // Copies the new model's fields onto the node before the Folder change is
                    // announced.
                    UpdateViewModel();
                    OnPropertyChanged(() => Folder);
                }
            }
        }

        public bool CanDrop
        {
            get => _canDrop;
            set
            {
                if (_canDrop != value)
                {
                    _canDrop = value;
                    OnPropertyChanged(() => CanDrop);
                }
            }
        }

        /// <summary>
        /// True only for a user folder, and only while the current user also holds the edit-user
        /// right.
        /// </summary>
        public bool CanEdit => IsUserFolder && _userRightService.UserHasRight(PelriRo.UserRights.EnableEditUser);

        public int Count
        {
            get => _count;

            set
            {
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged(() => Count);
                }
            }
        }

        public long LengthInMilliseconds
        {
            get => _lengthInMilliseconds;
            set
            {
                if (_lengthInMilliseconds != value)
                {
                    _lengthInMilliseconds = value;
                    OnPropertyChanged(() => LengthInMilliseconds);
                    // Length is derived from this value, so its change is announced as well.
                    OnPropertyChanged(() => Length);
                }
            }
        }

        public string Length => GetFormattedLength(TimeSpan.FromMilliseconds(_lengthInMilliseconds));

        /// <summary>
        /// Builds an "Nh Nm Ns" style text. Seconds are shown only when the span is under an hour.
        /// For example, 1h 30m 45s gives "1h 30m ", 2m 5s gives "2m 5s", and 45s gives "45s". Hours
        /// are computed as TotalHours after subtracting the minute part, rounded with "0".
        /// </summary>
        private string GetFormattedLength(TimeSpan span)
        {
            return string.Format(
                "{0}{1}{2}",
                Math.Floor(span.TotalHours) > 0 ? string.Format("{0:0}h ", span.Subtract(TimeSpan.FromMinutes(span.Minutes)).TotalHours) : string.Empty,
                Math.Floor(span.TotalMinutes) > 0 ? string.Format("{0:0}m ", span.Minutes) : string.Empty,
                Math.Floor(span.TotalSeconds) > 0 && Math.Floor(span.TotalHours) <= 0 ? string.Format("{0:0}s", span.Seconds) : string.Empty);
        }

        public TalraLioFolderType FolderType
        {
            get => _folderType;
            set
            {
                if (_folderType != value)
                {
                    _folderType = value;
                    OnPropertyChanged(() => FolderType);
                }
            }
        }

        public bool IsUserFolder
        {
            get => _isUserFolder;

            set
            {
                if (_isUserFolder != value)
                {
                    _isUserFolder = value;
                    OnPropertyChanged(() => IsUserFolder);
                }
            }
        }

        public void Select()
        {
            // Ancestors are expanded afterwards so that the selected node can be seen.
            IsSelected = true;

            // Expand the tree on selection
            if (FolderType != TalraLioFolderType.Medical)
            {
                ITreeViewItemViewModel targetParent = Parent;

                // Walks up the Parent chain to the root and expands every ancestor.
                while (targetParent != null)
                {
                    targetParent.IsExpanded = true;

                    targetParent = targetParent.Parent;
                }
            }
        }


        public bool FolderContainsErrors
        {
            get => _folderContainsErrors;
            // Unlike the other setters, this one raises the change notification even when the
            // value is the same.
            set
            {
                _folderContainsErrors = value;
                OnPropertyChanged(() => FolderContainsErrors);
            }
        }

        /// <summary>
        /// tasks must not be null, because Any is called on it directly. Unlocked tasks are sent to
        /// this folder, and if any task is locked a warning is shown; one list can cause both. If
        /// the service call throws, the locked-task warning is skipped and the error is reported
        /// instead.
        /// </summary>
        public void CopyTasks(List<TalraLio.Client.API.Model.Task> tasks)
        {
            try
            {
                if (tasks.Any(x => !x.LockedBy.HasValue))
                {
                    // The wait cursor is shown only while the service call runs and is released by
                    // the using block.
                    using (_cursorManager.ShowWaitCursor())
                    {
                        _taskService.AddDestination(tasks.Where(x => !x.LockedBy.HasValue), Id);
                    }
                }

                if (tasks.Any(x => x.LockedBy.HasValue))
                {
                    _notificationDispatcher.SendWarningNotification(
                        Properties.Resources.TalraLioHub,
                        Properties.Resources.CopyTasksWarningCaption,
                        Properties.Resources.CopyTasksLockedError);
                }
            }
            catch (ApiException apex)
            {
                string caption = Properties.Resources.CopyTasksErrorCaption;
                string content = string.Empty;
                bool isWarning = false;

                // A lost connection to the task service is reported with an offline message. A
                // locked task becomes a warning with its own caption. Any other code is reported
                // with the code put into the error text.
                switch (apex.ErrorCode)
                {
                    case Core.ErrorCode.FailedToConnectToTaskService:
                        content = Properties.Resources.CopyTasksOfflineError;
                        break;

                    case Core.ErrorCode.TAS_TASK_LOCKED:
                        caption = TalraLio.Client.Common.Infrastructure.Properties.Resources.TaskUpdateCannotBeCancelledCaption;
                        content = TalraLio.Client.Common.Infrastructure.Properties.Resources.TaskUpdateCannotBeCancelledContent;
                        isWarning = true;
                        break;

                    default:
                        content = string.Format(Properties.Resources.CopyTasksError, apex.ErrorCode);
                        break;
                }

                if (isWarning)
                {
                    _notificationDispatcher.SendWarningNotification(Properties.Resources.TalraLioHub, caption, content);
                }
                else
                {
                    _notificationDispatcher.SendErrorNotification(Properties.Resources.TalraLioHub, caption, content);
                }
            }
        }

        public bool CanSubscribe
        {
            get
            {
                // Subscription needs the right from the rights manager. It is refused for children
                // of the Local folder, for Deleted and Processing folders, and for the Secs and
                // Alerts folders.
                return _folderRightsManager.CanSubscribeToNotifications &&
                       ParentId != PelriRo.Folders.Local &&
                       FolderType != TalraLioFolderType.Deleted &&
                       FolderType != TalraLioFolderType.Processing &&
                       Id != WellKnownGuids.SecsFolder &&
                       Id != PelriRo.Folders.Alerts;
            }
        }

        public bool Subscribed
        {
            get => _subscribed;
            private set
            {
                if (_subscribed != value)
                {
                    _subscribed = value;
                    OnPropertyChanged(() => Subscribed);
                }
            }
        }

        public override bool IsExpanded
        {
            get => base.IsExpanded;

            set
            {
                // While the tree state suspends updates, expansion changes are dropped completely,
                // and neither the model nor the base value changes.
                if (!_state.UpdatesSuspended)
                {
                    // The model flag is written as well, so the expanded state stays with the
                    // Folder object.
                    Folder.IsExpanded = value;
                    base.IsExpanded = value;
                }
            }
        }

        /// <summary>
        /// The command is created once on first use and reused after that.
        /// </summary>
        public ICommand SubscribeCommand => _subscribeCommand ?? (_subscribeCommand = new DelegateCommand(ToggleSubscription));

        private void ToggleSubscription()
        {
            // The local flag is flipped first, then written into the model, and then the whole
            // Folder is sent to the folder service.
            Subscribed = !_subscribed;
            Folder.ReceiveNotifications = _subscribed;
            _folderService.UpdateFolderNotificationSettings(Folder);
        }

        /// <summary>
        /// Each assignment goes through a property setter, so the view is notified field by field.
        /// </summary>
        private void UpdateViewModel()
        {
            Id = Folder.Id;
            ParentId = Folder.ParentId;
            Order = Folder.Order;
            Name = Folder.Name;
            FolderType = Folder.FolderType;
            IsUserFolder = Folder.IsUserFolder;
            Visible = Folder.Visible;
            Subscribed = Folder.ReceiveNotifications;
        }

        /// <summary>
        /// Raised by the rights service; it recomputes CanDrop only for folders that pass the
        /// drop-target check.
        /// </summary>
        private void OnRightsModified(object sender)
        {
            if (FolderCanBeDropTarget())
            {
                CanDrop = _userRightService.UserHasRight(PelriRo.UserRights.DragDropSecs);
            }
        }

        /// <summary>
        /// A drop target must be a user folder, must not be the Secretaries folder, and must not be
        /// owned by the confidential-destination, transcription-server or workflow-escalate-server
        /// user.
        /// </summary>
        private bool FolderCanBeDropTarget()
        {
            if (_folder.FolderType != TalraLioFolderType.UserFolder)
            {
                return false;
            }

            if (_folder.Id == PelriRo.Folders.Secretaries)
            {
                return false;
            }

            if (_folder.OwnerId.HasValue &&
                (_folder.OwnerId == PelriRo.Users.ConfidentialDestination ||
                 _folder.OwnerId == PelriRo.Users.TranscriptionServer ||
                 _folder.OwnerId == PelriRo.Users.WorkflowEscalateServer))
            {
                return false;
            }

            return true;
        }
    }
}
