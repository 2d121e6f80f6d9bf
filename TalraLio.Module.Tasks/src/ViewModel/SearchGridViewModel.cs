/*
 * Backs the task search grid. It holds the address and WebView2 settings the view binds to, and
 * turns preview, open and unlock requests from the grid into task actions. Each request gets a
 * Model.Task, either built from the event's own data or loaded by id through the task service, and
 * checks it. It then runs the matching verification helper's action in a Task started on the
 * injected scheduler. Preview and unlock errors go to the error dispatcher; a null task triggers
 * an error notification instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Model = TalraLio.Client.API.Model;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.ViewModel
{
    public class SearchGridViewModel : BindableBase, ISearchGridViewModel
    {
        private readonly ITaskService _taskService;
        private readonly ITaskVerificationFactory _taskVerificationFactory;
        private readonly IConfigEditor _configEditor;
        private string _currentAddress;
        private readonly INotificationDispatcher _notificationDispatcher;
        private readonly TaskScheduler _taskScheduler;
        private readonly IErrorDispatcher _errorDispatcher;

        public const string EnableDevToolsAppSettingKey = "EnableDevTools";
        /// <summary>
        /// Relative path that PopulateViewSettings joins to the user's local application data
        /// folder for the WebView2 cache.
        /// </summary>
        internal const string LocalCachePath = @"TalraLio\Workflow\WebCache";

        public bool WebView2EnableDevTools { get; private set; }
        public string WebView2IdentityServerUrl { get; private set; }
        public List<string> WebView2ContextMenuList { get; private set; }
        public string WebView2CachePath { get; private set; }
        public int WebView2RemoteDebuggingPort { get; private set; }

        /// <summary>
        /// configEditor is optional; without it, dev tools stay off and the remote debugging port
        /// is 0. CurrentAddress is set through its property, so a change notification is raised
        /// during construction.
        /// </summary>
        public SearchGridViewModel(ITaskVerificationFactory taskVerificationFactory, INotificationDispatcher notificationDispatcher,
            IUrlProvider urlProvider, ISession session, IErrorDispatcher errorDispatcher, TaskScheduler taskScheduler, IEnvironmentSettings webBrowserSettings, IConfigEditor configEditor = null)
        {
            CurrentAddress = urlProvider.GetTaskSearchUrl();
            _notificationDispatcher = notificationDispatcher;
            _taskVerificationFactory = taskVerificationFactory;
            _taskScheduler = taskScheduler;
            _errorDispatcher = errorDispatcher;
            _taskService = session.GetService<ITaskService>();
            _configEditor = configEditor;
            WebView2IdentityServerUrl = webBrowserSettings.IdentityServerUrl;

            PopulateViewSettings();
        }

        private void PopulateViewSettings()
        {
            WebView2CachePath =
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    LocalCachePath);
            // The null check comes first so the editor is never called when absent; false is
            // passed as the setting's default.
            WebView2EnableDevTools = _configEditor != null &&
                                     _configEditor.GetAppSetting<bool>(EnableDevToolsAppSettingKey, false);
            WebView2ContextMenuList = new List<string>
            {
                "cut",
                "copy",
                "paste",
                "spellcheck"
            };
            // Both a missing editor and the passed default give port 0.
            WebView2RemoteDebuggingPort = _configEditor?.GetAppSetting<int>("RemoteDebuggingPort", 0) ?? 0;
        }

        public string CurrentAddress
        {
            get => _currentAddress;
            set
            {
                _currentAddress = value;
                // The expression form gives the notification the property name "CurrentAddress".
                OnPropertyChanged(() => CurrentAddress);
            }
        }

        /// <summary>
        /// For Split or Merged states, the task is built from the event, keeping the event's
        /// TaskType, instead of being fetched. Other states are loaded by id, and a null result is
        /// rejected by CanOpenTask.
        /// </summary>
        public void PreviewTask(PreviewTaskRequestedEventArgs previewTaskRequestedEventArgs)
        {
            Model.Task task;
            if (previewTaskRequestedEventArgs.Status == PelriRo.DictationState.Split ||
                previewTaskRequestedEventArgs.Status == PelriRo.DictationState.Merged)
            {
                task = new Model.Task
                {
                    Id = previewTaskRequestedEventArgs.TaskId,
                    Status = new Model.Status {Id = previewTaskRequestedEventArgs.Status},
                    TaskType = previewTaskRequestedEventArgs.TaskType
                };
            }
            else
            {
                task = _taskService.GetById(previewTaskRequestedEventArgs.TaskId);
            }

            if (!CanOpenTask(task)) return;

            // The lambda calls the private PreviewTask(Model.Task) overload, not this method. The
            // Task is started on _taskScheduler and is not awaited, so any exception stays on that
            // Task.
            var backgroundTask = new Task(() => PreviewTask(task));
            backgroundTask.Start(_taskScheduler);
        }

        public void OpenTask(OpenTaskRequestedEventArgs openTaskRequestedEventArgs)
        {
            Model.Task task;

            // if you are here after archive operation is requested then
            // directly get the task from task model
            if (openTaskRequestedEventArgs.Status == PelriRo.DictationState.Archived
                || openTaskRequestedEventArgs.Status == PelriRo.DictationState.Merged)
            {
                // Unlike PreviewTask, the built task always uses TaskType.Normal, whatever type
                // the event carries.
                task = new Model.Task
                {
                    Id = openTaskRequestedEventArgs.TaskId,
                    Status = new Model.Status {Id = openTaskRequestedEventArgs.Status},
                    TaskType = (int)TaskType.Normal
                };
            }
            else
            {
                task = _taskService.GetById(openTaskRequestedEventArgs.TaskId);
            }

            if (!CanOpenTask(task)) return;

            // Calls the private OpenTask(Model.Task) overload on the injected scheduler; the Task
            // is not awaited.
            var backgroundTask = new Task(() => OpenTask(task));
            backgroundTask.Start(_taskScheduler);
        }

        /// <summary>
        /// A missing permission or a failed VerifyTask returns silently, with no notification.
        /// </summary>
        public void UnlockTask(UnlockTaskRequestedEventArgs unlockTaskRequestedEventArgs)
        {
            if (!HasPermissionsToUnlockTask()) return;

            var task = _taskService.GetById(unlockTaskRequestedEventArgs.TaskId);
            var unlockHelper = _taskVerificationFactory.VerificationHelper<IUnlockHelper>();
            if (!unlockHelper.VerifyTask(task)) return;

            // UnlockTask dispatches a non-null ErrorCode itself, then the code is rethrown here as
            // ApiException inside the background Task. That Task is not kept, so the exception is
            // not observed in this method.
            var backgroundTask = new Task(() =>
                                          {
                                              var value = UnlockTask(task);
                                              if (value != null)
                                              {
                                                  throw new ApiException(value.ToString());
                                              }
                                          });
            backgroundTask.Start(_taskScheduler);
        }

        /// <summary>
        /// Fetches the unlock helper from the factory again rather than reusing the caller's
        /// instance. A non-null result is both dispatched and returned.
        /// </summary>
        private ErrorCode? UnlockTask(Model.Task task)
        {
            var unlockHelper = _taskVerificationFactory.VerificationHelper<IUnlockHelper>();
            var value = unlockHelper.Action(task);
            if (value != null)
            {
                _errorDispatcher.DispatchTaskError(task, value.Value, TaskAction.Unlock);
            }

            return value;
        }

        private void PreviewTask(Model.Task task)
        {
            var previewHelper = _taskVerificationFactory
                .VerificationHelper<ITaskPreviewHelper>();

            var value = previewHelper.Action(task);
            if (value != null)
            {
                _errorDispatcher.DispatchTaskError(task,
                    value.Value,
                    TaskAction.Preview);
            }
        }

        /// <summary>
        /// The open helper's result is not inspected, so this method dispatches no errors for open.
        /// </summary>
        private void OpenTask(Model.Task task)
        {
            var openHelper = _taskVerificationFactory
                .VerificationHelper<IOpenHelper>();
            openHelper.Action(task);
        }

        /// <summary>
        /// Only null is rejected; the notification uses the client title, the task-cannot-be-opened
        /// message and the generic error text.
        /// </summary>
        private bool CanOpenTask(Model.Task task)
        {
            if (task == null)
            {
                _notificationDispatcher.SendErrorNotification(Resources.ClientTitle, Resources.TaskCannotBeOpened,
                    Resources.GenericError);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Permission is whatever the unlock helper's HasActionRight reports; it is checked before
        /// the task is fetched.
        /// </summary>
        private bool HasPermissionsToUnlockTask()
        {
            var unlockHelper = _taskVerificationFactory
                .VerificationHelper<IUnlockHelper>();
            return unlockHelper.HasActionRight();
        }
    }
}
