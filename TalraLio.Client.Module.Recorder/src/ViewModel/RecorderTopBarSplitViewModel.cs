/*
 * Decides whether a split button on the recorder top bar is shown and usable, and asks for the
 * task split view when its command runs. The constructor takes the user-right, task and folder
 * services from the session and hooks three triggers: reconnection, a change of rights and the
 * recorder-opened event. Each trigger calls Invalidate, which recomputes Visible and then Enabled
 * from the helper's TaskToSplit. Visible depends on the action right, the task's view mode and its
 * folders. Enabled depends on a fresh read of the task from the task service.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Presentation;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Models;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderTopBarSplitViewModel : BindableBase, IRecorderTopBarSplitViewModel
    {
        private readonly IUserRightService _userRightService;
        private readonly ITaskService _taskService;
        private readonly ISession _session;
        private readonly ISplitVoiceTaskHelper _splitVoiceTaskHelper;
        private readonly IFolderService _folderService;
        private readonly IEventAggregator _eventAggregator;
        private ICommand _splitCommand;
        private bool _visible;
        private bool _enabled;

        public RecorderTopBarSplitViewModel(IEventAggregator eventAggregator, ISession session, ISplitVoiceTaskHelper splitVoiceTaskHelper)
        {
            _session = session;
            _eventAggregator = eventAggregator;
            _splitVoiceTaskHelper = splitVoiceTaskHelper;

            // The services must be taken before the Invalidate call at the end of the constructor,
            // because UpdateVisible and UpdateEnabled both use them.
            _userRightService = _session.GetService<IUserRightService>();

            _taskService = _session.GetService<ITaskService>();
            _session.ConnectionStatusChanged += Session_ConnectionStatusChanged;

            _folderService = _session.GetService<IFolderService>();

            _userRightService.RightsModified += UserRightsModified;

            SubscribeToEvents();
            // Sets the starting state, so the button matches the current task even before any
            // event arrives.
            Invalidate();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(OnRecorderOpenedEvent);
        }

        private void OnRecorderOpenedEvent(RecorderOpenedEventArgs args)
        {
            Invalidate();
        }

        private void UserRightsModified(object sender)
        {
            Invalidate();
        }


        private void Session_ConnectionStatusChanged(object sender, API.Comms.Session.ConnectionStatusChangedArgs args)
        {
            // Only a change to Connected causes a refresh; other statuses keep the last computed
            // state.
            if (args.ConnectionStatus == ConnectionStatus.Connected)
                Invalidate();
        }
        
        private bool UserIsSecretary()
        {
            return _userRightService.UserHasRight(PelriRo.GroupMembershipRights.Secretaries);
        }

        public void Invalidate()
        {
            UpdateVisible();
            UpdateEnabled();
        }

        private void UpdateVisible()
        {
            // Without the action right the button is hidden whatever the task is.
            if (_splitVoiceTaskHelper.HasActionRight())
            {
                // If TaskToSplit is null the view mode is null, which matches neither branch's
                // modes, so Visible ends up false.
                var taskViewMode = _splitVoiceTaskHelper.TaskToSplit?.ViewMode;
                if (taskViewMode == TaskViewMode.Inbox || taskViewMode == TaskViewMode.LocalDrafts)
                {
                    // Visible is true if any of the task's folders passes VerifyFolder; an empty
                    // folder list gives false.
                    var folders = _folderService.GetFoldersForTask(_splitVoiceTaskHelper.TaskToSplit.Id, true);

                    Visible = folders.Any(x =>
                    {
                        // For the local folder, its own type is not used; the type is derived from
                        // the task's status, so a local task is checked against the folder type
                        // its state maps to.
                        if (x.Id == PelriRo.Folders.Local)
                        {
                            var talraLioFolderType = _folderService.GetLocalFolderTypeForTaskState(_splitVoiceTaskHelper.TaskToSplit.Status);

                            return _splitVoiceTaskHelper.VerifyFolder(talraLioFolderType);
                        }

                        return _splitVoiceTaskHelper.VerifyFolder(x.FolderType);
                    });
                } 
                else 
                {
                    // In the Others view only secretaries see the button.
                    Visible = taskViewMode == TaskViewMode.Others && UserIsSecretary();
                }
            }
            else
            {
                Visible = false;
            }
        }

        private void UpdateEnabled()
        {
            // Stays Guid.Empty when the fetched task has no status, so the Complete check below
            // then compares against the empty value.
            var statusId = Guid.Empty;

            var task = _splitVoiceTaskHelper.TaskToSplit;
            if (task != null)
            {
                // Re-reads the task from the task service instead of using the helper's copy; if
                // no task is found, the button is disabled.
                var currentTask = _taskService.GetById(task.Id);

                if (currentTask?.Status != null)
                {
                    statusId = currentTask.Status.Id;
                }

                // All of these must hold: the task is found, its length is non-zero, it is not
                // Complete, and its transcription status is null or has an empty id. For example,
                // an otherwise eligible task of length 0 stays disabled.
                Enabled = (currentTask != null) && (currentTask.Length != 0) && (statusId != PelriRo.DictationState.Complete)
                          && ((currentTask.TranscriptionStatus == null) || currentTask.TranscriptionStatus.Id.Equals(Guid.Empty));
            }
            else
            {
                Enabled = false;
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                // There is no equality check, so every Invalidate raises change notification for
                // both properties even when the values do not change.
                _visible = value;
                OnPropertyChanged(() => Visible);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged(() => Enabled);
            }
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public ICommand SplitCommand => _splitCommand ?? (_splitCommand = new DelegateCommand(ShowSplit));

        private void ShowSplit()
        {
            // Only announces the TaskSplit context with the flag false; subscribers to the event
            // handle the split itself.
            _eventAggregator.GetEvent<RecorderContextEvent>().Publish(new RecorderContextEventArgs(RecorderContext.TaskSplit, false));
        }
    }
}
