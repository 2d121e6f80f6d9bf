/*
 * Keeps at most one task window open at a time, opening it in answer to new, open and preview
 * events from the event aggregator. The open window is kept in _taskWindowView, and a window
 * counts as open only while it is non-null and Visible. If a request arrives while a window is
 * open, that window is brought to the front and no second window is made. Otherwise the handler
 * either marks the task as open locally through the task service or caches it, then creates and
 * shows the view and starts a telemetry page view. The window's Closed handler clears the cache,
 * stops the telemetry, resets the reference and publishes the closed events.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Api;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.View;
using TalraLio.NetCommon;
using TalraLio.Now.Infrastructure;
using TalraLio.Now.Infrastructure.Helpers;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// Task Manager, used to launch new recording and review window instances
    /// </summary>
    internal class TaskManager : ITaskManager, ITaskWindowStateService
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskCache _taskCache;
        private readonly ILoggerService _logger;
        private readonly ITaskService _taskService;
        private readonly IHubTelemetryHelper _telemetryHelper;

        /// <summary>
        /// The single task window. IsTaskOpen, NotifyActiveTask and ShowActiveTask all check this
        /// field for non-null and Visible.
        /// </summary>
        private ITaskWindowView _taskWindowView;
        /// <summary>
        /// Started for each window that is shown and stopped in the Closed handler; it stays null
        /// when no page view is running.
        /// </summary>
        private Client.API.Telemetry.Operations.PageViewOperation _pageViewOperation;

        /// <inheritdoc />
        public TaskManager(IUnityContainer container, ISession session, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider,
            ITaskCache taskCache, IHubTelemetryHelper telemetryHelper)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _taskCache = taskCache;
            // Both services are taken from the session once and reused for the life of the
            // manager.
            _logger = session.GetService<ILoggerService>();
            _taskService = session.GetService<ITaskService>();
            _telemetryHelper = telemetryHelper;
            _pageViewOperation = null;

            // The third argument, keepSubscriberReferenceAlive=true, makes Prism hold strong
            // references, so these UI-thread handlers stay subscribed even if nothing else refers
            // to the manager.
            _eventAggregator.GetEvent<NewTaskEvent>().Subscribe(OnNew, threadOptionProvider.UserInterface, true);
            _eventAggregator.GetEvent<OpenTaskEvent>().Subscribe(OnOpen, threadOptionProvider.UserInterface, true);
            _eventAggregator.GetEvent<PreviewTaskEvent>().Subscribe(OnPreview, threadOptionProvider.UserInterface, true);
            // This runs on a background thread, is held weakly, and is filtered to the task window
            // target only. It just drops the reference so IsTaskOpen turns false; the cache,
            // telemetry and closed events are still handled by NowWindowView_Closed.
            _eventAggregator.GetEvent<CloseWindowEvent>().Subscribe(OnCloseWindow, threadOptionProvider.Background, false,
                args => args.Target == CloseWindowTarget.NowTaskWindow);
        }

        /// <summary>
        /// Create the task window
        /// </summary>
        private ITaskWindowView CreateView()
        {
            // Create window instance
            var instance = _container.Resolve<ITaskWindowView>();
            // The handler removes itself on close, so each window instance is cleaned up once.
            instance.Closed += NowWindowView_Closed;

            // Inform healthcare module task window opened
            _eventAggregator.GetEvent<HealthcareInvokeScriptEvent>().Publish(new HealthcareInvokeScriptEventArgs("onTaskOpened"));

            return instance;
        }

        /// <summary>
        /// Handler to handle new task events to open new task creator
        /// </summary>
        private void OnNew(NewTaskEventArgs args)
        {
            // Only one instance allowed
            if (IsTaskOpen())
            {
                // notify active instance
                NotifyActiveTask();
                // TaskOpenedEvent is still published when the request is refused, so listeners
                // waiting on it always receive a reply; the task window that is open stays Opened.
                _eventAggregator.GetEvent<TaskOpenedEvent>().Publish(new TaskOpenedEventArgs() { Opened = true, TaskType = args.TaskType });
                return;
            }

            // create view instance
            _taskWindowView = CreateView();
            _taskWindowView.ShowCreate(args.TaskType);

            // Only NowTask is reported as "Now"; every other task type is reported as "Voice".
            string mode = args.TaskType == TaskType.NowTask ? "Now" : "Voice";
            _pageViewOperation = _telemetryHelper.TrackTaskPageViewOperation(args.TaskType, "Create", mode);

            // add any dragged/dropped items to view (single now tasks will only ever receive one item)
            var nowArgs = args as NewNowTaskEventArgs;
            // When args is not NewNowTaskEventArgs, or its lists are null, both arrays are empty
            // and no attachments are added.
            var pendingAttachmentPaths = nowArgs?.DropList?.ToArray() ?? new string[0];
            var pendingAttachmentStreams = nowArgs?.DropFileContents?.ToArray() ?? new MemoryStream[0];
            // Only one source is used, in this order: streams, then paths, then URLs. Streams are
            // paired with paths by position through Zip, which stops at the shorter list, so 2
            // paths and 3 streams give 2 FileStreamInfo entries.
            if (pendingAttachmentStreams.Length > 0)
            {
                _taskWindowView.AddPendingAttachments(pendingAttachmentPaths.Zip(pendingAttachmentStreams,
                    (fileName, stream) => new FileStreamInfo(fileName, stream)));
            }
            else if (pendingAttachmentPaths.Length > 0)
            {
                _taskWindowView.AddPendingAttachments(pendingAttachmentPaths);
            }
            else if (nowArgs?.UrlDropList?.Count > 0)
            {
                _taskWindowView.AddPendingAttachments(nowArgs.UrlDropList);
            }

            // The ambient transcription and the audio path are checked separately, so either one
            // can be added without the other.
            if (args is NewAmbientTaskEventArgs ambientArgs)
            {
                if (!string.IsNullOrEmpty(ambientArgs.HealthcareAmbientTranscription))
                {
                    _taskWindowView.AddPendingTranscription(ambientArgs.HealthcareAmbientTranscription);
                }
                if (!string.IsNullOrEmpty(ambientArgs.HealthcareAmbientAudioFilePath))
                {
                    _taskWindowView.ImportHealthcareAmbientAudio(ambientArgs.HealthcareAmbientAudioFilePath);
                }
            }

            // Opened tells device detection (021) that a task window, the recorder, is now open.
            _eventAggregator.GetEvent<TaskOpenedEvent>().Publish(new TaskOpenedEventArgs() { Opened = true, TaskType = args.TaskType });
        }

        /// <summary>
        /// Handler to handle preview task events to launch a new preview task window
        /// </summary>
        private void OnPreview(PreviewTaskEventArgs args)
        {
            // Only one instance allowed
            if (IsTaskOpen())
            {
                // notify active instance
                NotifyActiveTask();
                return;
            }

            // Any failure is logged and shown as the general preview error. Unlike open and
            // create, preview never publishes TaskOpenedEvent.
            try
            {
                var task = args.Task;

                // A NowTask with an empty WorkTypeId is refused with the DriverChange
                // notification, and no window is created.
                if (task.TaskType == (int)TaskType.NowTask && task.WorkTypeId == Guid.Empty)
                {
                    _eventAggregator.GetEvent<NotificationEvent>().Publish(TaskErrorLookup.GetNotification(TaskError.DriverChange, string.Empty, null));
                    return;
                }

                // Tasks that are neither Archived nor Split are marked OpenLocally and saved
                // through the service. Archived and Split tasks go only into the cache, which is
                // emptied when the window closes.
                if (task.Status.Id != PelriRo.DictationState.Archived && task.Status.Id != PelriRo.DictationState.Split)
                {
                    task.OpenLocally = true;
                    _taskService.Update(task);
                }
                else
                {
                    _taskCache.Add(task.Id, task);
                }

                _taskWindowView = CreateView();
                _taskWindowView.Preview(task);

                string mode = task.TaskType == (int)TaskType.NowTask ? "Now" : "Voice";
                // Stored like create and open, so closing the window stops (and reports) it.
                _pageViewOperation = _telemetryHelper.TrackTaskPageViewOperation(task, "Preview", mode);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to preview task");
                _eventAggregator.GetEvent<NotificationEvent>().Publish(TaskErrorLookup.GetNotification(TaskError.GeneralPreviewErrorMessage, "", null));
            }
        }

        /// <summary>
        /// Handler to handle open task events to open a task
        /// </summary>
        private void OnOpen(OpenTaskEventArgs args)
        {
            // Only one instance allowed
            if (IsTaskOpen())
            {
                // notify active instance
                NotifyActiveTask();
                // The refusal still replies with Opened=true, so a listener waiting on this event
                // gets an answer that the existing window remains open.
                _eventAggregator.GetEvent<TaskOpenedEvent>().Publish(new TaskOpenedEventArgs() { Opened = true, TaskType = (TaskType)args.Task.TaskType });
                return;
            }

            try
            {
                var task = args.Task;

                // Here only Archived tasks are cached; a Split task is marked OpenLocally and
                // updated, unlike in preview.
                if (task.Status.Id != PelriRo.DictationState.Archived)
                {
                    task.OpenLocally = true;
                    _taskService.Update(task);
                }
                else
                {
                    _taskCache.Add(task.Id, task);
                }

                _taskWindowView = CreateView();

                //Passing task and isSplitMode
                _taskWindowView.ShowEdit(task, args.IsSplitMode);

                string mode = task.TaskType == (int)TaskType.NowTask ? "Now" : "Voice";
                _pageViewOperation = _telemetryHelper.TrackTaskPageViewOperation(task, "Open", mode);

                // This is published only after the view has been shown and tracking has started; a
                // failure before this point goes to NotifyAndClose instead.
                _eventAggregator.GetEvent<TaskOpenedEvent>().Publish(new TaskOpenedEventArgs() { Opened = true, TaskType = (TaskType)args.Task.TaskType });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to open task");
                // NotifyAndClose publishes TaskOpenedEvent with default-constructed args and does
                // not set Opened, so waiters are still answered on failure.
                NotifyAndClose(TaskError.GeneralOpenErrorMessage);
            }
        }

        /// <summary>
        /// Handler to handle CreateView Closed events
        /// </summary>
        private void NowWindowView_Closed(object sender, EventArgs e)
        {
            // Clearing the cache first means tasks cached for this window cannot be seen by the
            // next one.
            _taskCache.Clear();
            if (sender is ITaskWindowView closedView)
            {
                closedView.Closed -= NowWindowView_Closed;
            }
            // Opening can fail before tracking starts, so the operation may be null. It is set to
            // null after Stop, so it is stopped at most once.
            if (_pageViewOperation != null)
            {
                _pageViewOperation.Stop();
                _pageViewOperation = null;
            }
            // The reference is reset before the events are published, so any listener that calls
            // IsTaskOpen sees false.
            _taskWindowView = null;
            _eventAggregator.GetEvent<ClosedWindowEvent>().Publish(new ClosedWindowEventArgs());
            // publish taskclosed event on window closed
            _eventAggregator.GetEvent<TaskClosedEvent>().Publish(new TaskClosedEventArgs());

            // Inform healthcare module task window closed
            _eventAggregator.GetEvent<HealthcareInvokeScriptEvent>().Publish(new HealthcareInvokeScriptEventArgs("onTaskClosed"));
        }

        private void OnCloseWindow(CloseWindowEventArgs args)
        {
            _taskWindowView = null;
        }

        /// <inheritdoc />
        public bool IsTaskOpen()
        {
            // A window that exists but is hidden is not counted as open, so a new window may be
            // created in its place.
            return _taskWindowView != null && _taskWindowView.Visibility == Visibility.Visible;
        }

        /// <inheritdoc />
        public bool NotifyActiveTask()
        {
            if (_taskWindowView != null && _taskWindowView.Visibility == Visibility.Visible)
            {
                // The notification carries an array with one default-valued code.
                _eventAggregator.GetEvent<EnhancedNowNotificationEvent>()
                    .Publish(new EnhancedNowNotificationEventArgs { Codes = new EnhancedNowNotificationCode[1] });
                // The return value is true only when a visible window was found and brought
                // forward; otherwise nothing is published.
                ShowActiveTask();
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public bool ShowActiveTask()
        {
            if (_taskWindowView != null && _taskWindowView.Visibility == Visibility.Visible)
            {
                _taskWindowView.RestoreAndActivate();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Display a notification and publish TaskOpenedEvent
        /// </summary>
        private void NotifyAndClose(TaskError messageType)
        {
            _eventAggregator.GetEvent<NotificationEvent>().Publish(TaskErrorLookup.GetNotification(messageType, "", null));
            // TaskOpenedEventArgs is constructed without setting Opened or TaskType.
            _eventAggregator.GetEvent<TaskOpenedEvent>().Publish(new TaskOpenedEventArgs());
        }
    }
}
