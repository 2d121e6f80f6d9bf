/*
 * A toolbar view model for a task grid. It exposes visibility flags, enabled state and tooltips
 * for unlock, recall, delete and split buttons, plus a search button, and turns each click into an
 * event published on the aggregator. All its input comes from subscriptions made in the
 * constructor: folder selection and rights changes refresh the visibility properties, task
 * selection and task modification set the CanExecute flags and tooltips, and search or healthcare
 * toggles switch the grid off. Visibility is recomputed on every read, so the handlers only raise
 * PropertyChanged. Commands are created lazily, and the handlers cast them to
 * DelegateCommand<object> to requery their enabled state.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.TaskList.Properties;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class TaskGridToolbarViewModel: BindableBase, ITaskGridToolbarViewModel
    {
        /// <summary>
        /// Taken from the session rather than injected; in this class it is used only to hear
        /// RightsModified.
        /// </summary>
        private readonly IUserRightService _userRightService;
        private readonly ITaskVerificationFactory _taskVerificationFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISplitVoiceTaskHelper _splitVoiceTaskHelper;
        private ICommand _unlockCommand;
        private ICommand _recallCommand;
        private ICommand _deleteCommand;
        private ICommand _searchCommand;
        private ICommand _splitCommand;
        /// <summary>
        /// These four flags start false, so every button stays disabled until the first task
        /// selection or modification event sets them.
        /// </summary>
        private bool _canExecuteUnlock;
        private bool _canExecuteRecall;
        private bool _canExecuteDelete;
        private bool _canExecuteSplit;
        private bool _gridActive;
        /// <summary>
        /// Null until a folder event arrives; while it is null, all four visibility properties
        /// return false.
        /// </summary>
        private Folder _selectedFolder;
        private string _splitTaskToolTip;
        private string _recallToolTip;
        private string _unlockToolTip;

        public TaskGridToolbarViewModel(ISession session, ITaskVerificationFactory taskVerificationFactory,
            IEventAggregator eventAggregator, ISplitVoiceTaskHelper splitVoiceTaskHelper)
        {
            // The grid counts as active until a search or healthcare toggle reports otherwise.
            _gridActive = true;
            _taskVerificationFactory = taskVerificationFactory;
            _eventAggregator = eventAggregator;
            _splitVoiceTaskHelper = splitVoiceTaskHelper;
            _userRightService = session.GetService<IUserRightService>();
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<Infrastructure.Events.TaskSelectionChanged>().Subscribe(OnSelectedTaskChanged);
            _eventAggregator.GetEvent<FolderSelectedEvent>().Subscribe(OnSelectedFolderChanged);
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn);
            _eventAggregator.GetEvent<SearchToggleEvent>().Subscribe(SearchToggled);
            _eventAggregator.GetEvent<HealthcareEvent>().Subscribe(HealthcareToggled);

            // Rights feed every visibility property, so a rights change re-announces all four so
            // bindings re-read them.
            _userRightService.RightsModified += UserRightService_RightsModified;
            _eventAggregator.GetEvent<TaskModifiedEvent>().Subscribe(OnTaskModified);
        }

        private void SearchToggled(SearchToggleEventArgs args)
        {
            // With the search panel toggled on (ToggledOn true), GridActive becomes false.
            GridActive = !args.ToggledOn;
        }

        private void HealthcareToggled(HealthcareToggleEventArgs args)
        {
            // This writes the same property as SearchToggled, so the last toggle wins: search on,
            // then healthcare off, leaves GridActive true.
            GridActive = !args.ToggledOn;
        }
        private void OnTaskModified(TaskModifiedEventArgs args)
        {
            // A null payload is ignored; only the unlock flag is touched, and the recall, delete
            // and split flags keep their last values.
            if (args == null) return;
            // Only the unlock flag changes here; the unlock button requeries it.
            _canExecuteUnlock = args.CanUnlockTask;
            ((DelegateCommand<object>)UnlockCommand).RaiseCanExecuteChanged();
        }
        private void UserRightService_RightsModified(object sender)
        {
            // No values are passed; each getter recomputes from the current folder and helpers
            // when the binding re-reads it.
            OnPropertyChanged(() => UnlockTaskVisible);
            OnPropertyChanged(() => RecallTaskVisible);
            OnPropertyChanged(() => DeleteTaskVisible);
            OnPropertyChanged(() => SplitTaskVisible);
        }

        private void OnSelectedFolderChanged(Folder obj)
        {
            // The folder must be stored before the notifications, because the getters read
            // _selectedFolder when bindings respond.
            _selectedFolder = obj;
            OnPropertyChanged(() => UnlockTaskVisible);
            OnPropertyChanged(() => RecallTaskVisible);
            OnPropertyChanged(() => DeleteTaskVisible);
            OnPropertyChanged(() => SplitTaskVisible);
        }

        private void OnLoggedIn(LoggedInEventArgs obj)
        {
            OnPropertyChanged(() => UnlockTaskVisible);
            OnPropertyChanged(() => RecallTaskVisible);
            OnPropertyChanged(() => DeleteTaskVisible);
            OnPropertyChanged(() => SplitTaskVisible);
        }

        /// <summary>
        /// A null payload is ignored, so the flags and tooltips keep whatever the previous
        /// selection set.
        /// </summary>
        private void OnSelectedTaskChanged(TaskSelectionChangedArgs selectedTaskArgs)
        {
            if (selectedTaskArgs != null)
            {
                // These are plain fields behind the CanExecute delegates; the commands raise
                // CanExecuteChanged below.
                _canExecuteUnlock = selectedTaskArgs.CanUnlockTask;
                _canExecuteRecall = selectedTaskArgs.CanRecallTask;
                _canExecuteDelete = selectedTaskArgs.CanDeleteTask;
                _canExecuteSplit = selectedTaskArgs.CanSplitTask;
                // Each tooltip setter also raises its matching Show property, so one assignment
                // updates both the text and its visibility.
                SplitToolTip = selectedTaskArgs.SplitTaskToolTip;
                RecallToolTip = selectedTaskArgs.RecallTaskToolTip;
                UnlockToolTip = selectedTaskArgs.UnlockTaskToolTip;
                ((DelegateCommand<object>)UnlockCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)RecallCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)DeleteCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)SplitCommand).RaiseCanExecuteChanged();
            }
        }
        

        public string UnlockToolTip
        {
            // Null is turned into an empty string here, so the Length check in ShowUnlockToolTip
            // cannot throw.
            get => _unlockToolTip ?? string.Empty;
            private set
            {
                _unlockToolTip = value;
                OnPropertyChanged(() => UnlockToolTip);
                OnPropertyChanged(() => ShowUnlockToolTip);
            }
        }

        /// <summary>
        /// An empty or null tooltip gives false, which hides the tooltip.
        /// </summary>
        public bool ShowUnlockToolTip => UnlockToolTip.Length > 0;

        public bool UnlockTaskVisible
        {
            get
            {
                if (_selectedFolder != null)
                {
                    // A helper is asked for on every read, so any change in what the factory
                    // returns shows up on the next notification.
                    var helper = _taskVerificationFactory.VerificationHelper<IUnlockHelper>();
                    // Both checks must pass. Because && short-circuits, VerifyFolder is not called
                    // when the user lacks the right.
                    return helper.HasActionRight() && helper.VerifyFolder(_selectedFolder.FolderType);
                }
                return false;
            }
        }

        /// <summary>
        /// Created on first access, possibly by a handler's RaiseCanExecuteChanged call. The
        /// handlers' casts depend on this staying a DelegateCommand&lt;object&gt;.
        /// </summary>
        public ICommand UnlockCommand => _unlockCommand ?? (_unlockCommand = new DelegateCommand<object>(Unlock, CanExecuteUnlock));

        private bool CanExecuteUnlock(object args)
        {
            return _canExecuteUnlock;
        }

        /// <summary>
        /// The payload is empty and the clicked object is ignored; subscribers of UnlockTasksEvent
        /// must work out which tasks are affected.
        /// </summary>
        private void Unlock(object clickedObject)
        {
            _eventAggregator.GetEvent<UnlockTasksEvent>().Publish(new UnlockTasksEventArgs());
        }

        public bool GridActive
        {
            get { return _gridActive; }
            // SetProperty raises PropertyChanged only when the value actually changes.
            set { SetProperty(ref _gridActive, value); }
        }

        public bool RecallTaskVisible
        {
            get
            {
                if (_selectedFolder != null)
                {
                    var helper = _taskVerificationFactory.VerificationHelper<IRecallHelper>();
                    return helper.HasActionRight() && helper.VerifyFolder(_selectedFolder.FolderType);
                }
                return false;
            }
        }

        public ICommand RecallCommand => _recallCommand ?? (_recallCommand = new DelegateCommand<object>(Recall, CanExecuteRecall));

        private bool CanExecuteRecall(object args)
        {
            return _canExecuteRecall;
        }


        private void Recall(object clickedObject)
        {
            _eventAggregator.GetEvent<RecallTasksEvent>().Publish(new RecallTasksEventArgs());
        }

        public bool DeleteTaskVisible
        {
            get
            {
                if (_selectedFolder != null)
                {
                    var helper = _taskVerificationFactory.VerificationHelper<IDeleteHelper>();
                    return helper.HasActionRight() && helper.VerifyFolder(_selectedFolder.FolderType);
                }
                return false;
            }
        }

        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand<object>(Delete, CanExecuteDelete));

        private bool CanExecuteDelete(object args)
        {
            return _canExecuteDelete;
        }


        private void Delete(object clickedObject)
        {
            _eventAggregator.GetEvent<DeleteTasksEvent>().Publish(new DeleteTasksEventArgs());
        }

        /// <summary>
        /// No CanExecute delegate is given, so search is always enabled, whatever the task
        /// selection.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand<object>(Search));

        public bool SplitTaskVisible
        {
            get { return IsSplitButtonVisible(); }
        }

        /// <summary>
        /// Split is visible if either split path applies; the split-now check runs first and the
        /// split-voice check only runs if it fails.
        /// </summary>
        private bool IsSplitButtonVisible()
        {
            if (_selectedFolder == null)
            {
                return false;
            }

            // Unlike the other buttons, the split-now path calls IsActionVisible with just the
            // folder type, with no separate HasActionRight call here.
            if (_taskVerificationFactory.VerificationHelper<ISplitNowTaskHelper>().IsActionVisible(_selectedFolder.FolderType))
            {
                return true;
            }

            // The voice helper comes from the constructor, not from the verification factory, but
            // it applies the same right-then-folder rule as the other buttons.
            return _splitVoiceTaskHelper.HasActionRight() && _splitVoiceTaskHelper.VerifyFolder(_selectedFolder.FolderType);
        }

        private bool CanExecuteSplit(object args)
        {
            return _canExecuteSplit;
        }

        public ICommand SplitCommand => _splitCommand ?? (_splitCommand = new DelegateCommand<object>(Split, CanExecuteSplit));

        public string SplitToolTip
        {
            get => _splitTaskToolTip ?? string.Empty;
            private set
            {
                _splitTaskToolTip = value;
                OnPropertyChanged(() => SplitToolTip);
                OnPropertyChanged(() => ShowSplitToolTip);
            }
        }

        /// <summary>
        /// It reads through SplitToolTip, so a null field counts as empty and gives false.
        /// </summary>
        public bool ShowSplitToolTip => SplitToolTip.Length > 0;
        
        public string RecallToolTip
        {
            get => _recallToolTip ?? string.Empty;
            private set
            {
                _recallToolTip = value;
                OnPropertyChanged(() => RecallToolTip);
                OnPropertyChanged(() => ShowRecallToolTip);
            }
        }

        /// <summary>
        /// Same rule as the other Show properties: the tooltip shows only for non-empty text.
        /// </summary>
        public bool ShowRecallToolTip => RecallToolTip.Length > 0;

        private void Split(object obj)
        {
            // Like the other actions, it publishes an empty payload; whoever handles
            // ShowSplitEvent decides what is split.
            _eventAggregator.GetEvent<ShowSplitEvent>().Publish(new ShowSplitEventArgs());
        }
        
        private void Search(object clickedObject)
        {
            // The clicked object is ignored; the search request carries no data.
            _eventAggregator.GetEvent<SearchEvent>().Publish(new SearchEventArgs());
        }

    }
}
