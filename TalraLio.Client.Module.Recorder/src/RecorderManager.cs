/*
 * Sets up how the recorder reacts to session events. The constructor subscribes to login and
 * close-recorder events on the UI thread option, and to the task service's update notification;
 * the handlers do the rest. On login, the audio manager is initialised and then a dictation
 * recovery check runs through the task provider. A recorder-initialized event is published only
 * after both have finished. Closing the recorder tags any open page-view telemetry operation with
 * the current recorder context and stops it. Task updates go to the unlock helper, together with
 * the shell's current task and a callback that closes the recorder.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Telemetry.Operations;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder
{
    internal sealed partial class RecorderManager : IRecorderManager
    {
        private readonly IRecorderShellService _shellService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAudioManager _audioManager;
        private readonly ITaskService _taskService;
        private readonly IDictationRecoveryHelper _dictationRecoveryHelper;
        private readonly INotifyUnlockHelper _notifyUnlockHelper;
        private readonly IHubTelemetryHelper _telemetryHelper;
        private readonly IRecorderContextManager _recorderContextManager;
        /// <summary>
        /// Null means no page view is being timed; OnCloseRecorder stops and clears it, so a
        /// repeated close event does nothing.
        /// </summary>
        private PageViewOperation _pageViewOperation;
        private readonly ITaskProvider _taskProvider;
        private readonly ITaskWindowStateService _taskWindowStateService;

        public RecorderManager(
            IAudioManager audioManager,
            ISession session,
            IRecorderShellService shellService,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            IDictationRecoveryHelper dictationRecoveryHelper,
            INotifyUnlockHelper notifyUnlockHelper,
            IHubTelemetryHelper telemetryHelper, 
            IRecorderContextManager recorderContextManager,
            ITaskProvider taskProvider,
            ITaskWindowStateService taskWindowStateService)
        {
            _audioManager = audioManager;
            _shellService = shellService;
            // The session is used only to fetch the task service and is not kept.
            _taskService = session.GetService<ITaskService>();
            _eventAggregator = eventAggregator;
            _dictationRecoveryHelper = dictationRecoveryHelper;
            _notifyUnlockHelper = notifyUnlockHelper;
            _telemetryHelper = telemetryHelper;
            _recorderContextManager = recorderContextManager;
            _taskProvider = taskProvider;
            _taskWindowStateService = taskWindowStateService;
            _pageViewOperation = null;

            // The async lambda becomes an Action, so Prism does not wait for OnLoggedIn: it runs
            // to its first await, and the rest continues later.
            _eventAggregator
                .GetEvent<LoggedInEvent>()
                .Subscribe(async (LoggedInEventArgs args) => { await OnLoggedIn(args); }, threadOptionProvider.UserInterface);

            _eventAggregator
                .GetEvent<CloseRecorderEvent>()
                .Subscribe(OnCloseRecorder, threadOptionProvider.UserInterface);
           
            _taskService.TasksUpdated += OnTaskUpdated;
        }

        private async Task OnLoggedIn(LoggedInEventArgs args)
        {
            // With ConfigureAwait(false), the steps after this await may resume on a thread-pool
            // thread rather than the UI thread.
            await _audioManager.Initialise().ConfigureAwait(false);

            // Awaited, so the initialized event below is published only after recovery checking
            // has completed.
            await _taskProvider.StartNew(() => { _dictationRecoveryHelper.CheckForDictationsRequiringRecovery(); });

            _eventAggregator
                .GetEvent<RecorderInitializedEvent>()
                .Publish(new RecorderInitializedEventArgs());
         
        }

        private void OnCloseRecorder(CloseRecorderEventArgs args)
        {
            if (_pageViewOperation != null)
            {
                // The current context is attached while the operation is still running, before
                // Stop is called on it.
                _telemetryHelper.AddProperties(_pageViewOperation,
                    new Dictionary<string, string>
                    {
                        {"Recorder Mode", _recorderContextManager.CurrentContext.ToString()}
                    });

                _pageViewOperation.Stop();
                _pageViewOperation = null;
            }
        }

        private void OnTaskUpdated(object sender, IList<API.Model.Task> tasks, Guid updateId)
        {
            // When the shell shows no task, the update is ignored.
            var task = _shellService.Task;

            if (task != null)
            {
                // The callback ignores its argument and always closes the recorder with false.
                _notifyUnlockHelper.OnTasksUpdated(task.Id, task.LockedBy, task.Status, tasks, n => _shellService.CloseRecorder(false));
            }
        }
    }
}
