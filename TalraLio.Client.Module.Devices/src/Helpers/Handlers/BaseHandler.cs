/*
 * Imports dictations from a portable device as tasks. StartSync reads each dictation's title and
 * priority flag on the dispatcher and queues a download request for each one. It then starts the
 * download at once, or, when the user may submit on behalf of others, first shows a modal prompt
 * whose callback starts it with the chosen author. StartDownload loads that author's workflows and
 * work types and starts the device download, while device progress events drive the progress bar.
 * Subclasses call SendTask for each ready dictation, which builds, commits and optionally deletes
 * it and collects error codes instead of throwing. The finished event re-enables client features,
 * reports the collected errors in one notification and acknowledges or resets the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Extensions;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.Devices.Model;
using TalraLio.Client.Module.Devices.Properties;
using TalraLio.Client.Module.Devices.View;
using TalraLio.Core;
using TalraLio.Devices.Configuration.Model;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using IErrorDispatcher = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.IErrorDispatcher;
using ITaskValidation = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.ITaskValidation;

// ReSharper disable VirtualMemberCallInContructor

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    /// <summary>
    /// The base class only wires the progress and finish events; turning a downloaded dictation
    /// into a task needs a subclass that reacts to the device and calls SendTask.
    /// </summary>
    public abstract class BaseHandler : ISyncHandler
    {
        protected readonly IDeviceSync _deviceSync;
        protected readonly IDialogService _dialogService;
        protected readonly IProgressDialogService _progressDialogService;
        private readonly IEventAggregator _eventAggregator;
        protected readonly ISession _session;
        protected readonly ILoggerService _loggerService;
        private readonly IErrorDispatcher _errorDispatcher;
        protected readonly IApplicationDispatcherWrapper _dispatcher;
        private readonly ITaskValidation _taskValidation;
        protected ITaskService _taskService;
        private readonly IWorkDataService _workflowService;
        private readonly IPriorityService _priorityService;
        private readonly IUserService _userService;
        protected readonly IUserRightService _userRightService;
        /// <summary>
        /// Filled by GetTaskListFromDevice with one entry per dictation that could be read;
        /// subclasses look tasks up in it by device index.
        /// </summary>
        protected List<IPortableTask> _tasks;
        protected List<Workflow> _workflows;
        protected List<WorkType> _worktypes;
        protected List<Priority> _priorities;
        protected UserInfo _currentUserInfo;
        /// <summary>
        /// True only while the on-behalf-of prompt is shown; StartSync does nothing while it is
        /// set.
        /// </summary>
        protected bool _userPrompted;
        /// <summary>
        /// Author the imported tasks are created for, either the user chosen in the prompt or the
        /// signed-in user; PopulateApiTask compares it with the session user to decide on-behalf-of
        /// creation.
        /// </summary>
        private Guid _currentSyncAuthorGuid;
        private readonly IPortableDeviceConfiguration _configuration;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        
        /// <summary>
        /// Error codes of dictations that failed in SendTask during the current sync; reported and
        /// cleared in DeviceSync_OnFinished.
        /// </summary>
        protected IList<ErrorCode> _failedTasks = new List<ErrorCode>();
        /// <summary>
        /// Number of dictations requested for download; the progress maximum is 100 per dictation.
        /// </summary>
        internal int _currentTaskCount;
        
        /// <summary>
        /// Distinct device indexes seen in progress events; its count gives the number of the file
        /// currently in progress.
        /// </summary>
        private readonly List<int> _processedIndexList = new List<int>();

        private static readonly Uri PromptMainViewUri = new Uri(typeof(PromptMainView).FullName, UriKind.Relative);

        protected BaseHandler(
            IDeviceSync deviceSync,
            ISession session,
            IDialogService dialogService,
            IProgressDialogService progressDialogService,
            IEventAggregator eventAggregator,
            IErrorDispatcher errorDispatcher,
            IApplicationDispatcherWrapper dispatcher,
            ITaskValidation taskValidation,
            IPortableDeviceConfiguration configuration,
            IDateTimeWrapper dateTimeWrapper)
        {
            _deviceSync = deviceSync;
            _session = session;
            _dialogService = dialogService;
            _progressDialogService = progressDialogService;
            _eventAggregator = eventAggregator;
            _errorDispatcher = errorDispatcher;
            _dispatcher = dispatcher;
            _taskValidation = taskValidation;

            // Services are resolved once, from the session passed in, and kept for the handler's
            // lifetime.
            _taskService = session.GetService<ITaskService>();
            _loggerService = session.GetService<ILoggerService>();
            _workflowService = session.GetService<IWorkDataService>();
            _priorityService = session.GetService<IPriorityService>();
            _userService = session.GetService<IUserService>();
            _userRightService = session.GetService<IUserRightService>();
            _configuration = configuration;
            _dateTimeWrapper = dateTimeWrapper;
            _userPrompted = false;

            // These handlers drive the progress dialog and the end-of-sync cleanup; Dispose
            // removes them again.
            _deviceSync.OnProgressUpdate += DeviceSync_OnProgressUpdate;
            _deviceSync.OnFinished += DeviceSync_OnFinished;
        }

        public virtual void StartSync(int numberOfDictations)
        {
            // A StartSync call made while the prompt is open is ignored.
            if (!this._userPrompted)
            {
                this.GetTaskListFromDevice(numberOfDictations);

                // With no readable dictations nothing is requested, no features are disabled and
                // no prompt is shown.
                if (this._tasks == null || this._tasks.Count <= 0)
                {
                    return;
                }

                // Download requests are queued before the author is known; the device download
                // itself starts only in StartDownload.
                this.MarkTasksForDownload(this._tasks);
                // Either right is enough to show the prompt; with neither, the download starts at
                // once for the signed-in user.
                var UserHasrightsOnbehalfOf = this._userRightService.UserHasRight(PelriRo.UserRights.SubmitOnBehalfOf) || this._userRightService.UserHasRight(PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser);

                if (UserHasrightsOnbehalfOf)
                {
                    var parameters = new NavigationParameters
                                     {
                                         { PromptParameterKeys.IsOnBehalfOf, true },
                                         { PromptParameterKeys.SubmitTasks, new Action<IList<IPortableTask>, Guid>(this.PromptCallbackMethod) }
                                     };

                    this.PromptUser(parameters);
                }
                else
                {
                    this.StartDownload();
                }
            }
        }

        /// <summary>
        /// Called by the prompt view with the chosen author; only the author is passed on, and an
        /// empty Guid falls back to the signed-in user in StartDownload.
        /// </summary>
        private void PromptCallbackMethod(IList<IPortableTask> tasks, Guid authorGuid)
        {
            this.StartDownload(authorGuid);
        }

        protected List<IPortableTask> GetTaskListFromDevice(int numberOfDictations)
        {
            // The priority list is kept for SetAndValidatePriorities. SingleOrDefault throws if
            // more than one priority is marked default or highest; if none is marked, Guid.Empty
            // is used.
            this._priorities = this._priorityService.GetAll().ToList();
            var priority = this._priorities.SingleOrDefault(x => x.IsDefault);
            var defaultPriorityGuid = priority != null ? priority.Id : Guid.Empty;
            var highestPriority = this._priorities.SingleOrDefault(x => x.IsHighest);
            var highestPriorityGuid = highestPriority != null ? highestPriority.Id : Guid.Empty;
            this._tasks = new List<IPortableTask>();

            // Device indexes are 1-based; index is copied so each dispatcher call reads its own
            // dictation.
            for (var i = 1; i <= numberOfDictations; i++)
            {
                var index = i;
                // Device reads run on the dispatcher. A failure for one dictation is logged and
                // that dictation is left out, so the list can be shorter than numberOfDictations:
                // 5 requested with index 3 failing gives indexes 1, 2, 4, 5.
                this._dispatcher.Invoke(() =>
                {
                    try
                    {
                        this._tasks.Add(new PortableTask()
                        {
                            Index = index,
                            Title = this._deviceSync.GetDictationTitle(index),
                            Priority = this.IsDictationFlaggedAsHighPriority(index) ? highestPriorityGuid : defaultPriorityGuid

                        });
                    }
                    catch (Exception ex)
                    {
                        this._loggerService.Error(ex);
                    }
                });
            }

            return this._tasks;
        }

        protected void MarkTasksForDownload(List<IPortableTask> tasks)
        {
            // This count sets the progress maximum used in DeviceSync_OnProgressUpdate.
            this._currentTaskCount = tasks.Count;
            var order = 1;

            // order numbers the requests 1, 2, 3 in list order, independent of the device index,
            // so indexes 1, 2, 4 get orders 1, 2, 3.
            foreach (var task in tasks)
            {
                this.RequestDictationFromDevice(task.Index, order);
                order++;
            }
        }

        protected void PromptUser(NavigationParameters navigationParameters)
        {
            // Set before the dialog is shown and cleared once ShowDialog returns, so StartSync
            // ignores calls in between.
            this._userPrompted = true;
            
            var dialogServiceProperties = new DialogServiceProperties
            {
                Title = Resources.PortableDevice,
                AllowResize = false,
                ShowInTaskbar = false,
                Style = WindowStyle.SingleBorderWindow,
                IsModal = true,
                Position = DialogServicePositioning.Center,
                ActivateOwner = true,
                Icon = "pack://application:,,,/TalraLio.Client.Module.Devices;component/Resources/Voice-Icon-32x32.png",
            };
            this._dialogService.ShowDialog(PromptMainViewUri, dialogServiceProperties, navigationParameters);
            
            this._userPrompted = false;
        }

        protected void StartDownload(Guid? authorGuid = null)
        {
            { 
                // All client features stay disabled for the whole sync; DeviceSync_OnFinished
                // publishes None to turn them back on.
                this._eventAggregator.GetEvent<DisableClientFeatureEvent>()
                    .Publish(new DisableClientFeatureEventArgs() {Features = DisableFeatureFlags.All});
            }

            this._currentUserInfo = this._session.SessionInfo.UserInfo;

                
            // A null or empty author means the signed-in user.
            if (authorGuid != null && authorGuid != Guid.Empty)
            {
                this._currentSyncAuthorGuid = authorGuid.Value;
            }
            else
            {
                this._currentSyncAuthorGuid = this._currentUserInfo.UserId;
            }

            // Workflows and work types come from the author's work data, so the workflow and
            // worktype ids on the device are matched against the author's lists.
            var workData = this._workflowService.GetUserWorkData(this._currentSyncAuthorGuid, true);

            this._workflows = workData.Workflows.ToList();
            this._worktypes = workData.WorkTypes.ToList();
            // Cleared so progress counting restarts for this sync.
            this._processedIndexList.Clear();

            // The dialog and the device download start later on the dispatcher, so StartDownload
            // returns before any dictation is imported.
            this._dispatcher.BeginInvoke(() =>
            {
                this._progressDialogService.ShowDialog(Resources.PortableDevice);
                this._deviceSync.StartDownload();
            });
        }

        protected void SendTask(IPortableTask deviceTask)
        {
            try
            {
                // The task is published before Update and Commit, so listeners receive it even if
                // saving then fails.
                var apiTask = PopulateApiTask(deviceTask);
                this._eventAggregator.GetEvent<PortableDeviceTaskSendEvent>().Publish(new PortableDeviceTaskSendEventArgs(apiTask));

                this._taskService.Update(apiTask);
                this._taskService.Commit(apiTask);

                // Deletion uses the file name as it was on the device and runs only after Commit
                // returned, since any earlier exception skips it.
                if (this._configuration.AutoDelete)
                {
                    this._dispatcher.Invoke(() =>
                    {
                        this._deviceSync.DeleteDictation(deviceTask.OriginalFileName);
                    });
                }
            }
            catch (ClientException ce)
            {
                // Failures are recorded, not rethrown, so the remaining dictations still import.
                // ClientException and ApiException keep their own error code; any other exception
                // becomes ImportDictationError.
                this._loggerService.Error(ce);
                this._failedTasks.Add(ce.ErrorCode);
            }
            catch (ApiException api)
            {
                this._loggerService.Error(api);
                this._failedTasks.Add(api.ErrorCode);
            }
            catch (Exception ex)
            {
                this._loggerService.Error(ex);
                this._failedTasks.Add(ErrorCode.ImportDictationError);
            }
        }

        private void DeviceSync_OnProgressUpdate(object sender, DeviceSyncProgressEventArgs deviceSyncProgressEventArgs)
        {
            var messageText = string.Empty;

            // Progress types other than these two leave the action text empty.
            if (deviceSyncProgressEventArgs.Type == SyncProgressType.Converting)
            {
                messageText = Resources.ConvertingFiles;
            }
            else if (deviceSyncProgressEventArgs.Type == SyncProgressType.Downloading)
            {
                messageText = Resources.DownloadingFiles;
            }

            // Each dictation counts 100 units. With 3 tasks the maximum is 300, and a 40 % event
            // for the second distinct index gives 100 * (2 - 1) + 40 = 140, shown as file 2 of 3.
            var maximumValue = 100 * this._currentTaskCount;

            // Repeated events for the same index do not advance the file count.
            if (!this._processedIndexList.Contains(deviceSyncProgressEventArgs.Index))
            {
                this._processedIndexList.Add(deviceSyncProgressEventArgs.Index);
            }

            var progressValueCount = 100 * (this._processedIndexList.Count - 1) + deviceSyncProgressEventArgs.Percentage;

            this._eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs
            {
                ActionText = messageText,
                ProgressText = string.Format(Resources.FileProgress, this._processedIndexList.Count, this._currentTaskCount),
                Progress = progressValueCount,
                ProgressMaximum = maximumValue,
            });
        }

        private void DeviceSync_OnFinished(object sender, DeviceSyncFinishedEventArgs e)
        {
            { 
                // Features are re-enabled whether or not the sync succeeded.
                this._eventAggregator.GetEvent<DisableClientFeatureEvent>()
                    .Publish(new DisableClientFeatureEventArgs() {Features = DisableFeatureFlags.None});
            }

            if (this._failedTasks.Any())
            {
                var stringBuilder = new StringBuilder();
                // Each distinct error code is described once, however many dictations failed with
                // it; codes whose message has no content are left out of the details.
                var failedTasksErrors = this._failedTasks.Distinct();
                
                foreach (var failedTasksError in failedTasksErrors)
                {
                    var messageContents = this._errorDispatcher.GetNotificationMessages(null, failedTasksError, TalraLio.Client.Common.Infrastructure.Interaction.Helpers.TaskAction.Import);

                    if (messageContents != null && !string.IsNullOrEmpty(messageContents.Content))
                    {
                        stringBuilder.AppendLine(messageContents.Caption);
                        stringBuilder.AppendLine(string.Format("- {0}", messageContents.Content));
                        stringBuilder.AppendLine();
                    }
                }

                var notificationEvent = this._eventAggregator.GetEvent<NotificationEvent>();

                notificationEvent.Publish(new Common.Infrastructure.Interaction.Models.DetailedNotification
                {
                    Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = Resources.PortableDeviceErrorCaption,
                    Content = Resources.PortableDeviceErrorContent,
                    MessageType = Common.Infrastructure.Interaction.Models.MessageType.Error,
                    MoreInformationText = stringBuilder.ToString(),
                });

                // Cleared so errors do not carry over into the next sync.
                this._failedTasks.Clear();
            }

            // The device acknowledgement or reset and the final progress event run on the
            // dispatcher after the notification is published.
            this._dispatcher.BeginInvoke(() =>
                                         {
                                             // On success the download is acknowledged to the
                                             // device; otherwise the device sync is reset.
                                             if (e.Success)
                                             {
                                                 this._deviceSync.DownloadAcknowledged();
                                             }
                                             else
                                             {
                                                 this._deviceSync.ResetDeviceSyncOnFailure();
                                             }

                                             this._eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs
                                                                                                     {
                                                                                                         Finished = true
                                                                                                     });
                                         });
        }

        private bool IsDictationFlaggedAsHighPriority(int i)
        {
            var flagged = false;

            try
            {
                // Only this exact property string flags the dictation. Any other value, or an
                // exception from a driver that cannot read the property, gives the default
                // priority.
                var priority = this._deviceSync.GetDictationProperty(i, (int)SyncDictationProperties.Priority);

                if (priority == "8") // HIGH
                {
                    flagged = true;
                }
            }
            catch (Exception e)
            {
                this._loggerService.Info(e, "Portable device driver does not support retrieving a priority flag. Dictation index " + i);       
            }

            return flagged;
        }

        private void RequestDictationFromDevice(int index, int order)
        {
            // Queued on the dispatcher without waiting, so MarkTasksForDownload returns before any
            // request reaches the device.
            this._dispatcher.BeginInvoke(() =>
            {
                this._deviceSync.RequestDictation(index, order);
            });
        }

        private Task CreateTask(ITaskParameters parameters, IPortableTask deviceTask)
        {
            // Workflow and worktype are applied right after creation; an exception here ends this
            // task's import through the catches in SendTask.
            var newTask = this._taskService.Create(TaskType.Dictation, parameters);
            this.SetAndValidateWorkflow(deviceTask, newTask);
            this.SetWorktype(deviceTask, newTask);
            return newTask;
        }

        private static int StringToLength(string length)
        {
            // Unparsable text leaves timeSpan at zero and yields 0. The result is in tenths of a
            // second: "00:01:30" is 90000 ms and gives 900.
            if (!string.IsNullOrEmpty(length))
            {
                TimeSpan timeSpan;
                TimeSpan.TryParse(length, out timeSpan);
                return (int)(timeSpan.TotalMilliseconds / 100);
            }

            return 0;
        }

        private Task PopulateApiTask(IPortableTask deviceTask)
        {
            // On-behalf-of is set only when the author differs from the session user; for the
            // user's own dictations it stays null.
            Guid? userOnbehalfofGuid = this._currentSyncAuthorGuid == this._session.UserId ? (Guid?)null : this._currentSyncAuthorGuid;

            // The audio path uses the signed-in user's working directory and the imported file
            // name, even when importing for another author.
            var parameters = new TaskParameters
            {
                SubstituteAudioFilePath = Path.Combine(this._userService.GetWorkingDirectoryPath(this._currentUserInfo.UserName), deviceTask.FileName),
                CreateOnBehalfOf = userOnbehalfofGuid
            };

            var apiTask = this.CreateTask(parameters, deviceTask);

            apiTask.Title = deviceTask.Title;
            apiTask.Source = (int)DictationSource.Hub;
            apiTask.Length = StringToLength(deviceTask.Length);

            this.SetAndValidatePriorities(deviceTask, apiTask);
            // The status is Draft when the device marks the dictation as draft or its workflow id
            // is the custom destination workflow or the draft state id; otherwise it is Send.
            if (deviceTask.Draft || deviceTask.Workflow == WellKnownGuids.CustomDestinationWorkflow || deviceTask.Workflow == PelriRo.DictationState.Draft)
            {
                apiTask.Status = new Status { Id = PelriRo.DictationState.Draft };
            }
            else
            {
                apiTask.Status = new Status { Id = PelriRo.DictationState.Send };
            }

            return apiTask;
        }

        private void SetAndValidatePriorities(IPortableTask deviceTask, Task apiTask)
        {
            // An unknown priority id leaves the task's priority as it was created.
            var priority = this._priorities.FirstOrDefault(x => x.Id == deviceTask.Priority);

            if (priority != null)
            {
                apiTask.Priority = priority;
            }

            var deviceTaskRequiredBy = deviceTask.RequiredBy;

            // A due date is only made up when the device gave none and the matched priority
            // escalates by due date.
            if (deviceTaskRequiredBy == null && priority != null && priority.EscalateType == (int)EscalateType.DueBy)
            {
                deviceTaskRequiredBy = this._dateTimeWrapper.Now.GetDefaultDueBy();
            }

            if (deviceTaskRequiredBy != null)
            {
                apiTask.RequiredBy = deviceTaskRequiredBy;
                apiTask.PriorityEscalate = deviceTaskRequiredBy;
                // Offset in minutes of the local time zone at the due date, so UTC+2 gives 120.
                apiTask.SourceTimeZone = (int)TimeZone.CurrentTimeZone.GetUtcOffset(deviceTaskRequiredBy.Value).TotalMinutes;
                apiTask.EscalateIndicator = new TalraLio.Client.API.Model.EscalateIndicator { Id = (int)EscalateType.DueBy };
            }
        }

        private void SetAndValidateWorkflow(IPortableTask deviceTask, Task apiTask)
        {
            // The author's workflows are validated before every lookup, even when the device names
            // no workflow.
            this._taskValidation.ValidateWorkflows(this._workflows);

            // Empty and draft ids leave the workflow set at creation; the draft case becomes Draft
            // status in PopulateApiTask.
            if (deviceTask.Workflow != Guid.Empty && deviceTask.Workflow != PelriRo.DictationState.Draft)
            {
                var workflow = this._workflows.FirstOrDefault(x => x.Id == deviceTask.Workflow);

                if (workflow != null)
                {
                    // First throws when the workflow has no initial step; SendTask then records
                    // ImportDictationError.
                    var workflowStep = workflow.WorkflowSteps.First(x => x.IsInitial);
                    apiTask.Workflow = workflow;
                    apiTask.WorkflowSetByUser = true;
                    apiTask.WorkflowStep = workflowStep.StepId;
                }
            }
        }

        private void SetWorktype(IPortableTask deviceTask, Task apiTask)
        {
            // Empty or unknown worktype ids leave the work type unset.
            if (deviceTask.Worktype != Guid.Empty)
            {
                var worktype = this._worktypes.FirstOrDefault(x => x.Id == deviceTask.Worktype);

                if (worktype != null)
                {
                    apiTask.WorkTypeId = worktype.Id;
                    apiTask.WorkTypeName = worktype.Name;
                    // Stores the worktype's current form instance id as text under this attribute
                    // key.
                    apiTask.CustomAttributes.Add("BHFormInstanceId", worktype.CurrentFormInstanceId.ToString());
                }
            }
        }

        #region IDisposable Implementation

        
        public void Dispose()
        {
            this.Dispose(true);
            // The actual cleanup is in the virtual Dispose(bool), which subclasses override to
            // remove their own handlers.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose unsubscribes; with a null device sync there is nothing to
            // detach.
            if (!disposing || this._deviceSync == null)
            {
                return;
            }

            this._deviceSync.OnProgressUpdate -= this.DeviceSync_OnProgressUpdate;
            this._deviceSync.OnFinished -= this.DeviceSync_OnFinished;
        }

        #endregion
    }
}
