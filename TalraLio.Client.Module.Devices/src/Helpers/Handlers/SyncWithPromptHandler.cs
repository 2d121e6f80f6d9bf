/*
 * Imports device dictations only after the user picks tasks in a prompt view. StartSync queues
 * work on the application dispatcher that reads the task list from the device and, when the list
 * has items, opens the prompt with those tasks, an on-behalf-of flag and a submit callback. When
 * the user submits, the callback marks the chosen tasks and starts the download for the given
 * author. Each ready dictation is then matched to a base-class task by index and sent. Dispose
 * removes the event subscription.
 */
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Client.Module.Devices.Constants;
using TalraLio.Client.Module.Devices.Interfaces;
using TalraLio.Client.Module.Devices.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    public class SyncWithPromptHandler : BaseHandler
    {
        public SyncWithPromptHandler(IDeviceSync deviceSync, ISession session, IDialogService dialogService, IProgressDialogService progressDialogService,
                                     IEventAggregator eventAggregator, IErrorDispatcher errorDispatcher, IApplicationDispatcherWrapper dispatcher,
                                     ITaskValidation taskValidation, IPortableDeviceConfiguration configuration, IDateTimeWrapper dateTimeWrapper) : base(deviceSync, session, dialogService, progressDialogService,
                                     eventAggregator, errorDispatcher, dispatcher, taskValidation, configuration, dateTimeWrapper)
        {
            _deviceSync.OnDictationReady += DeviceSync_OnDictationReady;
        }

        #region ISyncHandler Members
        public override void StartSync(int numberOfDictations)
        {
            // Once _userPrompted is true, later calls do nothing.
            if (!_userPrompted)
            {
                // BeginInvoke queues the lambda, so StartSync returns before the device is read or
                // the prompt shown.
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    var portableTasks = GetTaskListFromDevice(numberOfDictations);
                    // With zero tasks no prompt appears and nothing is downloaded.
                    if (portableTasks.Count > 0)
                    {
                        // The prompt receives this delegate and calls it with the selected tasks
                        // and an author Guid.
                        var tasksSubmitted = new Action<IList<IPortableTask>, Guid>(SubmitSelectedTasks);

                        var promptViewParameters = new NavigationParameters();
                        promptViewParameters.Add(PromptParameterKeys.Tasks, portableTasks);
                        promptViewParameters.Add(PromptParameterKeys.IsOnBehalfOf, IsImportOnBehalfOf());
                        promptViewParameters.Add(PromptParameterKeys.SubmitTasks, tasksSubmitted);
                        PromptUser(promptViewParameters);
                    }
                }));
            }
        }

        /// <summary>
        /// Order matters: tasks are marked first, then the download starts for the chosen author.
        /// </summary>
        private void SubmitSelectedTasks(IList<IPortableTask> portableTasks, Guid authorGuid)
        {
            MarkTasksForDownload(portableTasks as List<IPortableTask>);
            StartDownload(authorGuid);
        }

        private void DeviceSync_OnDictationReady(object sender, Helpers.DeviceSyncDictationReadyEventArgs e)
        {
            // A dictation whose index has no matching task is dropped.
            var task = _tasks.FirstOrDefault(t => t.Index == e.Index);
            if (task != null)
            {
                task.FileName = e.ImportedFilename;
                task.Length = e.Length;
                task.OriginalFileName = e.OriginalFilename;
                SendTask(task);
            }
        }
        #endregion ISyncHandler Members

        /// <summary>
        /// True only when the user holds either on-behalf-of right and has user info whose role
        /// includes the Secretary flag. For example, a user with SubmitOnBehalfOf but no Secretary
        /// flag gets false. The null check comes before UserRole, so a missing UserInfo returns
        /// false instead of throwing.
        /// </summary>
        private bool IsImportOnBehalfOf()
        {
            return (_userRightService.UserHasRight(TalraLio.NetCommon.PelriRo.UserRights.SubmitOnBehalfOf) ||
                    _userRightService.UserHasRight(TalraLio.NetCommon.PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser)) &&
                   _session.SessionInfo.UserInfo != null &&
                   _session.SessionInfo.UserInfo.UserRole.HasFlag(TalraLio.NetCommon.UserRole.Secretary);
        }

        /// <summary>
        /// Detaches the dictation-ready handler before base disposal so the device sync no longer
        /// calls this object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _deviceSync.OnDictationReady -= DeviceSync_OnDictationReady;
            }
            base.Dispose(disposing);
        }
    }
}
