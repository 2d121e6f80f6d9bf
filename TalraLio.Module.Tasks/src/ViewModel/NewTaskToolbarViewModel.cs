/*
 * Keeps the enabled state of three new-task toolbar commands (voice, now, ambient) in step with
 * user rights, the healthcare toggle, ambient open and close notices and client-feature disables,
 * and turns running a command into an aggregator event. Each command has a public Can flag, taken
 * from rights or eligibility, and a private Enabled flag that its DelegateCommand reads as
 * CanExecute. Rights changes and login both run OnRightsUpdated, which rebuilds every flag and
 * passes the voice and now flags to the jump list manager. The other handlers adjust only some
 * flags, starting from the cached Can values.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Managers;

namespace TalraLio.Module.Tasks.ViewModel
{
    public class NewTaskToolbarViewModel : BindableBase, INewTaskToolbarViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ICurrentUserManager _currentUserManager;
        private readonly IAmbientEligibilityHelper _ambientEligibilityHelper;
        private readonly ITaskApplicationJumpListManager _taskApplicationJumpListManager;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;

        /// <summary>
        /// Can flags hold what rights or eligibility allow; the matching Enabled flags add the
        /// ambient-open and feature-disable state on top of them.
        /// </summary>
        private bool _canCreateVoiceTask;
        private bool _createVoiceTaskEnabled;
        private DelegateCommand _createVoiceTaskCommand;

        private bool _canCreateNowTask;
        private bool _canCreateAmbientTask;

        private bool _createNowTaskEnabled;
        private bool _createAmbientTaskEnabled;

        private DelegateCommand _createNowTaskCommand;
        private DelegateCommand _createAmbientTaskCommand;

        private bool _isHealthcareChecked;
        private bool _isAmbientOpened;

        /// <summary>
        /// Raised only through OnJSInjected.
        /// </summary>
        public event EventHandler<string> JSInjected;

        public NewTaskToolbarViewModel(
            ISession session,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            ICurrentUserManager currentUserManager,
            IAmbientEligibilityHelper ambientEligibilityHelper,
            ITaskApplicationJumpListManager taskApplicationJumpListManager,
            IApplicationDispatcherWrapper applicationDispatcherWrapper)
        {
            // The session is used only to fetch the user right service and is not stored.
            if (session == null) throw new ArgumentNullException(nameof(session));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _currentUserManager = currentUserManager ?? throw new ArgumentNullException(nameof(currentUserManager));
            _ambientEligibilityHelper = ambientEligibilityHelper ?? throw new ArgumentNullException(nameof(ambientEligibilityHelper));
            _taskApplicationJumpListManager = taskApplicationJumpListManager ?? throw new ArgumentNullException(nameof(taskApplicationJumpListManager));
            _applicationDispatcherWrapper = applicationDispatcherWrapper ?? throw new ArgumentNullException(nameof(applicationDispatcherWrapper));
            // This check runs after the fields are assigned; the provider is needed only to pick
            // the thread for each subscription.
            if(threadOptionProvider == null)
            {
                throw new ArgumentNullException(nameof(threadOptionProvider));
            }

            IUserRightService userRightService = session.GetService<IUserRightService>();
            userRightService.RightsModified += UserRightService_RightsModified;

            SubscribeToEvents(threadOptionProvider);
        }

        private void SubscribeToEvents(IThreadOptionProvider threadOptionProvider)
        {
            // No thread option is given, so Prism's default applies and the handler runs on the
            // publishing thread.
            _eventAggregator.GetEvent<HealthcareAmbientOpenedEvent>().Subscribe(x => OnIsAmbientUpdated(x));
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(x => OnRightsUpdated(), threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<DisableClientFeatureEvent>().Subscribe(OnDisableClientFeature, threadOptionProvider.UserInterface);
            // The trailing true makes the aggregator hold a strong reference to the handler; it
            // runs on the publisher's thread option.
            _eventAggregator.GetEvent<HealthcareEvent>().Subscribe(OnHealthcareToggled, threadOptionProvider.Publisher, true);
        }

        private void UserRightService_RightsModified(object sender)
        {
            // The recompute goes through the dispatcher wrapper, so the property changes and
            // CanExecuteChanged calls happen there rather than on the thread that raised
            // RightsModified.
            _applicationDispatcherWrapper.Invoke(OnRightsUpdated);
        }

        private void OnRightsUpdated()
        {
            // Each Can flag is set before its Enabled flag because the Enabled line reads the
            // property. Example: voice rights granted while ambient is open gives
            // CanCreateVoiceTask true and CreateVoiceTaskEnabled false.
            CanCreateVoiceTask = _currentUserManager.UserCanCreateVoiceTasks;
            CreateVoiceTaskEnabled = CanCreateVoiceTask && !IsAmbientOpened;

            CanCreateNowTask = _currentUserManager.UserCanCreateNowTasks;
            CreateNowTaskEnabled = CanCreateNowTask && !IsAmbientOpened;

            // Ambient also needs the healthcare toggle on, besides eligibility.
            CanCreateAmbientTask = _ambientEligibilityHelper.CanCreateAmbientTask() && IsHealthcareChecked;
            CreateAmbientTaskEnabled = CanCreateAmbientTask && !IsAmbientOpened;
            // Only the voice and now flags go to the jump list; the ambient flag does not.
            _taskApplicationJumpListManager.CanCreateTask(CanCreateVoiceTask, CanCreateNowTask);
        }

        /// <summary>
        /// Closing ambient re-enables each command only when its Can flag is set.
        /// </summary>
        private void OnIsAmbientUpdated(HealthcareAmbientOpenedEventArgs args)
        {
            // Set first because the three lines below read it.
            IsAmbientOpened = args.IsOpened;

            // Rights are not re-read here; the cached Can flags are used, and the result replaces
            // any earlier disable from OnDisableClientFeature.
            CreateVoiceTaskEnabled = CanCreateVoiceTask && !IsAmbientOpened;
            CreateNowTaskEnabled = CanCreateNowTask && !IsAmbientOpened;
            CreateAmbientTaskEnabled = CanCreateAmbientTask && !IsAmbientOpened;
        }

        private void OnDisableClientFeature(DisableClientFeatureEventArgs e)
        {
            // A set bit disables and a clear bit enables, whatever IsAmbientOpened is. Example:
            // Features containing VoiceTaskNewButton gives false, and Features without it gives
            // true. When the Can flag is false, Enabled is left unchanged. The ambient command is
            // not touched here.
            if (CanCreateVoiceTask)
                CreateVoiceTaskEnabled = (e.Features & TalraLio.Client.Infrastructure.Enums.ClientFeature.VoiceTaskNewButton) != TalraLio.Client.Infrastructure.Enums.ClientFeature.VoiceTaskNewButton;

            if (CanCreateNowTask)
                CreateNowTaskEnabled = (e.Features & TalraLio.Client.Infrastructure.Enums.ClientFeature.NowBackgroundButton) != TalraLio.Client.Infrastructure.Enums.ClientFeature.NowBackgroundButton;
        }

        private void OnHealthcareToggled(HealthcareToggleEventArgs args)
        {
            IsHealthcareChecked = args.ToggledOn;
            // The chained assignment gives Can and Enabled the same value without checking
            // IsAmbientOpened. Example: eligible and toggled on while ambient is open makes both
            // true.
            CreateAmbientTaskEnabled = CanCreateAmbientTask = _ambientEligibilityHelper.CanCreateAmbientTask() && _isHealthcareChecked;
        }

        protected virtual void OnJSInjected(string script)
        {
            // With no subscribers the null-conditional call does nothing.
            JSInjected?.Invoke(this, script);
        }

        public bool CanCreateVoiceTask
        {
            get => _canCreateVoiceTask;
            // BindableBase.SetProperty raises PropertyChanged only when the value actually
            // changes.
            private set => SetProperty(ref _canCreateVoiceTask, value);
        }

        /// <summary>
        /// Created on first access, either from a binding or from the CreateVoiceTaskEnabled
        /// setter; CanExecute reads the private Enabled flag.
        /// </summary>
        public ICommand CreateVoiceTaskCommand => _createVoiceTaskCommand ?? (_createVoiceTaskCommand = new DelegateCommand(CreateVoiceTask, () => CreateVoiceTaskEnabled));

        private void CreateVoiceTask()
        {
            _eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = NetCommon.TaskType.Voice });
        }


        private bool CreateVoiceTaskEnabled 
        {
            get => _createVoiceTaskEnabled;
            set
            {
                // RaiseCanExecuteChanged runs even when the value is unchanged. The cast holds
                // because the command getter only ever builds a DelegateCommand.
                SetProperty(ref _createVoiceTaskEnabled, value);
                ((DelegateCommand)CreateVoiceTaskCommand).RaiseCanExecuteChanged();
            }
        }


        public bool CanCreateNowTask
        {
            get => _canCreateNowTask;
            private set => SetProperty(ref _canCreateNowTask, value);
        }

        public ICommand CreateNowTaskCommand => _createNowTaskCommand ?? (_createNowTaskCommand = new DelegateCommand(CreateNowTask, () => CreateNowTaskEnabled));

        private void CreateNowTask()
        {
            _eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = NetCommon.TaskType.Now });
        }

        private bool CreateNowTaskEnabled
        {
            get => _createNowTaskEnabled;
            set
            {
                SetProperty(ref _createNowTaskEnabled, value);
                ((DelegateCommand)CreateNowTaskCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The public setter only stores the value; the Enabled flags are recomputed only by the
        /// event handlers.
        /// </summary>
        public bool IsHealthcareChecked
        {
            get => _isHealthcareChecked;
            set => SetProperty(ref _isHealthcareChecked, value);
        }

        /// <summary>
        /// Setting this directly does not update the Enabled flags; OnIsAmbientUpdated sets it and
        /// then recomputes them.
        /// </summary>
        public bool IsAmbientOpened
        {
            get => _isAmbientOpened;
            set => SetProperty(ref _isAmbientOpened, value);
        }

        public bool CanCreateAmbientTask
        {
            get => _canCreateAmbientTask;
            private set => SetProperty(ref _canCreateAmbientTask, value);
        }

        public ICommand CreateAmbientTaskCommand => _createAmbientTaskCommand ?? (_createAmbientTaskCommand = new DelegateCommand(CreateAmbientTask, () => CreateAmbientTaskEnabled));

        private void CreateAmbientTask()
        {
            // Eligibility is checked again at execution time; when it is false, clicking does
            // nothing.
            if(_ambientEligibilityHelper.CanCreateAmbientTask())
                _eventAggregator.GetEvent<HealthcareInvokeScriptEvent>().Publish(new HealthcareInvokeScriptEventArgs("onAmbientBtnClicked"));
        }

        private bool CreateAmbientTaskEnabled
        {
            get => _createAmbientTaskEnabled;
            set
            {
                SetProperty(ref _createAmbientTaskEnabled, value);
                ((DelegateCommand)CreateAmbientTaskCommand).RaiseCanExecuteChanged();
            }
        }
    }
}
