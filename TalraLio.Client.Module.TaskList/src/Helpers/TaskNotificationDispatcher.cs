/*
 * Builds task-related notifications and publishes them through the Prism event aggregator, either
 * as toast popups (ToastNotificationRequestEvent) or as desktop notification windows
 * (DesktopNotificationEvent). Most methods fetch the event and publish at once. The single-task
 * "new" and "overdue" notifications instead go through two queue dispatchers made in the
 * constructor, via PublishOrEnqueue. Their click, dismiss or answer callbacks then call TryDequeue
 * on the same dispatcher once the notification is handled. Icons and type captions come from two
 * static switches that accept only voice, action and stencil task types. Desktop notifications
 * read the ShowNotificationsOnTop local setting each time one is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalraLio.Client.API;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Module.TaskList.Constants;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Helpers.Notifications;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Stateless apart from the injected services and the two queue dispatchers, so each Dispatch
    /// call builds a fresh notification object.
    /// </summary>
    internal class TaskNotificationDispatcher : ITaskNotificationDispatcher
    {
        /// <summary>
        /// WPF pack URIs into the UI resource assembly, one per task type, picked by GetTaskIcon;
        /// the type is voice for Voice, action for Now and stencil for Group.
        /// </summary>
        private const string NowImageSource = "pack://application:,,,/TalraLio.Client.Common.UI;component/Resources/Now-60x60.png";
        private const string VoiceImageSource = "pack://application:,,,/TalraLio.Client.Common.UI;component/Resources/Voice-60x60.png";
        private const string GroupImageSource = "pack://application:,,,/TalraLio.Client.Common.UI;component/Resources/Group-60x60.png";
        /// <summary>
        /// Hub and Alert images are used only by the bundled notifications; the alert variant
        /// replaces the hub image when the alert flag is set.
        /// </summary>
        private const string HubImageSource = "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Hub60x60.png";
        private const string AlertImageSource = "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Warning Icon_64.png";

        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskVerificationFactory _taskVerificationFactory;
        /// <summary>
        /// Used to run the open-task work off the calling thread when a task notification is
        /// clicked.
        /// </summary>
        private readonly API.Common.Utility.ITaskFactory _taskFactory;
        /// <summary>
        /// Taken from the session at construction; CreateTaskDesktopNotification and
        /// CreateBundledDesktopNotification read the on-top setting from it every time.
        /// </summary>
        private readonly IUserSettingsService _userSettingsService;
        /// <summary>
        /// Queue for single-task desktop notifications; bound to DesktopNotificationEvent in the
        /// constructor, fed by PublishOrEnqueue and advanced by TryDequeue in the notification
        /// callback.
        /// </summary>
        private readonly IEventQueueDispatcher<IDesktopNotification> _desktopNotificationQueueDispatcher;
        /// <summary>
        /// Queue for single-task toasts; bound to ToastNotificationRequestEvent, so queued toasts
        /// reach the same event the direct-publish methods use.
        /// </summary>
        private readonly IEventQueueDispatcher<ToastNotificationRequestEventArgs> _toastNotificationQueueDispatcher;

        /// <summary>
        /// Only the queue dispatcher factory is checked explicitly; a null session or event
        /// aggregator fails with a NullReferenceException instead of an ArgumentNullException.
        /// </summary>
        public TaskNotificationDispatcher(IEventAggregator eventAggregator,
            ITaskVerificationFactory taskVerificationFactory,
            API.Common.Utility.ITaskFactory taskFactory,
            ISession session,
            IEventQueueDispatcherFactory eventQueueDispatcherFactory)
        {
            _eventAggregator = eventAggregator;
            _taskVerificationFactory = taskVerificationFactory;
            _taskFactory = taskFactory;
            // A null session throws here, before the dispatcher factory is checked.
            _userSettingsService = session.GetService<IUserSettingsService>();

            // Checked before the two Create calls below, which are the first use of the factory.
            if (eventQueueDispatcherFactory == null) {
                throw new ArgumentNullException("eventQueueDispatcherFactory");
            }
            // The event aggregator is first dereferenced here, so a null aggregator surfaces on
            // this line, after the factory check.
            _desktopNotificationQueueDispatcher = eventQueueDispatcherFactory.Create<IDesktopNotification>(_eventAggregator.GetEvent<DesktopNotificationEvent>());
            _toastNotificationQueueDispatcher = eventQueueDispatcherFactory.Create<ToastNotificationRequestEventArgs>(_eventAggregator.GetEvent<ToastNotificationRequestEvent>());
        }

        /// <summary>
        /// Confirms a sent task. The workflow name is looked up in the supplied list, the title is
        /// cut to 30 characters, and an Info toast is published directly without queueing.
        /// </summary>
        public void DispatchTaskSentToastNotification(API.Model.Task task, IList<Workflow> workflows)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            // The first workflow with a matching Id wins. The lambda dereferences task.Workflow
            // only when the list has at least one entry.
            var workflow = workflows.FirstOrDefault(x => x.Id == task.Workflow.Id);
            // A task whose workflow is not in the list still gets a toast, showing the
            // UnknownWorkflow resource text.
            var workFlowName = workflow == null ? Properties.Resources.UnknownWorkflow : workflow.Name;
            var taskIcon = GetTaskIcon(task.TaskType);
            var taskSentString = string.Format(Properties.Resources.DictationSentCaption,
                                    NotificationFormatHelper.TruncateString(task.Title, 30),
                                    workFlowName);

            var notification = new ToastNotificationRequestEventArgs(
                NotificationType.Info,
                Properties.Resources.TaskSent,
                taskSentString,
                taskIcon)
            {
                NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
            };
            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// Tells the user the task waits until the client is online. It is published as a Warning
        /// with IsAlert set, unlike the Info toast sent when online.
        /// </summary>
        public void DispatchTaskSentOfflineToastNotification(API.Model.Task task)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();

            var taskIcon = GetTaskIcon(task.TaskType);
            // The truncated title is wrapped in literal double quotes before formatting, so a
            // 40-character title appears as its first 30 characters between quotes.
            string content = string.Format(Properties.Resources.TaskWillBeSentWhenOnLine,
                                           "\"" + NotificationFormatHelper.TruncateString(task.Title, 30) + "\"");

            var notification =
                new ToastNotificationRequestEventArgs(NotificationType.Warning,
                                                      Properties.Resources.UserCurrentlyOfflineCaption,
                                                      content,
                                                      taskIcon)
                {
                    IsAlert = true,
                    
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                };
            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// Only the Fup831 code produces a toast; any other upload error code returns without
        /// publishing anything.
        /// </summary>
        public void DispatchFileUploadErrorsToastNotification(FileUploadErrorEventArgument args)
        {
            var errorEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            if (args.ErrorCode == TalraLio.Api.Sync.Contracts.FileUploadErrorCodes.Fup831)
            {
                var content = string.Format(Properties.Resources.NotificationTaskFileUploadFailedText, args.TaskTitle, args.FilePath);
                // DocumentType is mapped to a task type: VoiceTask gives the voice icon and every
                // other document type gives the action icon. GetTaskIcon therefore cannot throw on
                // this path.
                var taskIcon = GetTaskIcon(args.Type == DocumentType.VoiceTask ? (int)NetCommon.TaskType.VoiceTask : (int)NetCommon.TaskType.ActionTask);
                var notification =
                            new ToastNotificationRequestEventArgs(NotificationType.Error,
                                                                  Properties.Resources.NotificationTaskFileUploadFailedTitle,
                                                                  content,
                                                                  taskIcon)
                            {
                                NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                            };
                errorEvent.Publish(notification);
            }
        }

        /// <summary>
        /// Only the Tas449 code produces a toast, about uncompleted subtasks; any other task error
        /// code is ignored.
        /// </summary>
        public void DispatchTaskUpdateErrors(TaskErrorEventArgument args)
        {
            var errorEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            if (args.ErrorCode == TalraLio.Api.Sync.Contracts.TaskErrorCodes.Tas449)
            {
                // string.Format is given no arguments here, so the resource text is used as its
                // own format string.
                var content = string.Format(Properties.Resources.NotificationUncompletedSubtasksText);
                // The icon is always the stencil (group) icon, whatever task raised the error.
                var taskIcon = GetTaskIcon((int)NetCommon.TaskType.StencilTask);
                var notification =
                            new ToastNotificationRequestEventArgs(NotificationType.Error,
                                                                  Properties.Resources.NotificationUncompletedSubtasksTitle,
                                                                  content,
                                                                  taskIcon)
                            {
                                NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                            };
                errorEvent.Publish(notification);
            }
        }

        /// <summary>
        /// Same shape as the offline toast: quoted, 30-character title in the content, Info type,
        /// direct publish.
        /// </summary>
        public void DispatchTaskSplitToastNotification(TaskSplitEventArgument task)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var taskIcon = GetTaskIcon(task.TaskType);
            string content = string.Format(Properties.Resources.TaskWillBeSplitContent,
                                           "\"" + NotificationFormatHelper.TruncateString(task.TaskTitle, 30) + "\"");
            var notification =
                new ToastNotificationRequestEventArgs(NotificationType.Info,
                                                      Properties.Resources.TaskWillBeSplitCaption,
                                                      content,
                                                      taskIcon)
                {
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                };
            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// Mirror of the split toast, using the merge caption and content resources.
        /// </summary>
        public void DispatchTaskMergedToastNotification(TaskMergeEventArgument task)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var taskIcon = GetTaskIcon(task.TaskType);
            string content = string.Format(Properties.Resources.TaskWillBeMergedContent,
                                           "\"" + NotificationFormatHelper.TruncateString(task.TaskTitle, 30) + "\"");
            var notification =
                new ToastNotificationRequestEventArgs(NotificationType.Info,
                                                      Properties.Resources.TaskWillBeMergedCaption,
                                                      content,
                                                      taskIcon)
                {
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                };
            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// Queued rather than published directly, so single-task toasts go through the dispatcher's
        /// queue. The toast's click and dismiss handlers call TryDequeue.
        /// </summary>
        public void DispatchNewTaskToastNotification(API.Model.Task task)
        {
            _toastNotificationQueueDispatcher.PublishOrEnqueue(CreateTaskToastNotificationRequest(task, false));
        }

        /// <summary>
        /// Same as the new-task toast, but with alert set to true, which selects the overdue
        /// caption and sets IsAlert.
        /// </summary>
        public void DispatchNewTaskToastAlert(API.Model.Task task)
        {
            _toastNotificationQueueDispatcher.PublishOrEnqueue(CreateTaskToastNotificationRequest(task, true));
        }

        /// <summary>
        /// The bundled login toasts bypass the queue and carry no OnDismiss, so they never call
        /// TryDequeue.
        /// </summary>
        public void DispatchBundledLoginToastNotification(int count, Folder folderToNavigateTo)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var notification = CreateBundledLoginToastNotificationRequest(count, folderToNavigateTo, false);

            toastNotificationEvent.Publish(notification);
        }

        public void DispatchBundledLoginToastAlert(int count, Folder folderToNavigateTo)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var notification = CreateBundledLoginToastNotificationRequest(count, folderToNavigateTo, true);

            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// The toast content is the task list itself rather than a string; see
        /// CreateBundledFolderToastNotificationRequest.
        /// </summary>
        public void DispatchBundledFolderToastNotification(IList<API.Model.Task> tasks, Folder folder)
        {
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var notification = CreateBundledFolderToastNotificationRequest(tasks, folder);

            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// The alert flag picks the caption: the overdue caption when true, the new-task caption
        /// otherwise, each formatted with the type caption. An unsupported task type throws here,
        /// before anything is queued.
        /// </summary>
        private ToastNotificationRequestEventArgs CreateTaskToastNotificationRequest(API.Model.Task task, bool alert)
        {
            string taskType = GetTaskTypeCaption(task.TaskType);
            string caption = alert ? string.Format(Properties.Resources.NotificationOverdueTaskCaption, taskType) : string.Format(Properties.Resources.NotificationNewTaskCaption, taskType);

            string taskIcon = GetTaskIcon(task.TaskType);

            //When the toast is clicked, open the task
            Action notificationClick = () =>
                {
                    // The open action runs on the default scheduler, not on the thread that raised
                    // the click. TryDequeue runs only after the open helper's Action returns, so
                    // the next queued toast waits for the open step.
                    _taskFactory.StartNew(new Action(() =>
                        {
                            _taskVerificationFactory.VerificationHelper<IOpenHelper>().Action(task);
                            _toastNotificationQueueDispatcher.TryDequeue();
                        }),
                        CancellationToken.None,
                        TaskCreationOptions.None,
                        TaskScheduler.Default);
                };

            // This overload takes the task object as content, not a string, and it also sets
            // OnDismiss, which the bundled toasts do not.
            return new ToastNotificationRequestEventArgs(NotificationType.Task, caption, task, taskIcon)
                {
                    IsAlert = alert,

                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight,

                    Callback = notificationClick,

                    OnDismiss = () => _toastNotificationQueueDispatcher.TryDequeue()
                };
        }

        /// <summary>
        /// Defaults to the Tasks caption and hub image; alert swaps in the Alerts caption and the
        /// alert image. Both title and content are formatted with the count and that caption; for
        /// example, count 5 with alert true formats 5 and the Alerts text.
        /// </summary>
        private ToastNotificationRequestEventArgs CreateBundledLoginToastNotificationRequest(int count, Folder folderToNavigateTo, bool alert)
        {
            string caption = Properties.Resources.Tasks;
            string hubImageSource = HubImageSource;

            if (alert)
            {
                caption = Properties.Resources.Alerts;
                hubImageSource = AlertImageSource;
            }

            string title = string.Format(Properties.Resources.NotificationBundleNewTasksCaption, count, caption);
            string content = string.Format(Properties.Resources.NotificationBundleNewTasksLoginContent, count, caption);

            // Action when the user clicks on the toast
            Action notificationClick = () =>
            {
                // folderToNavigateTo is dereferenced only when the toast is clicked, so a null
                // folder fails at click time, not at dispatch. The folder is selected before the
                // shell is activated.
                _eventAggregator.GetEvent<FolderSelectEvent>().Publish(folderToNavigateTo.Id);           // select folder
                _eventAggregator.GetEvent<ActivateMainShellEvent>().Publish(new ActivateMainShellEventArgs());   // Activate main shell and put to front of other windows
            };

            return new ToastNotificationRequestEventArgs(NotificationType.Task, title, content, hubImageSource)
                {
                    IsAlert = alert,
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight,
                    Callback = notificationClick
                };
        }

        /// <summary>
        /// Never an alert and always the hub image. The title is formatted with the task count and
        /// folder name; three tasks in a folder named Inbox give the arguments 3 and "Inbox".
        /// </summary>
        private ToastNotificationRequestEventArgs CreateBundledFolderToastNotificationRequest(IList<API.Model.Task> tasks, Folder folder)
        {
            string title = string.Format(Properties.Resources.NotificationBundleFolderNewTasksCaption, tasks.Count, folder.Name);
            const bool alert = false;
            const string imageSource = HubImageSource;

            // Action when the user clicks on the toast
            Action notificationClick = () =>
            {
                _eventAggregator.GetEvent<FolderSelectEvent>().Publish(folder.Id);           // select folder
                _eventAggregator.GetEvent<ActivateMainShellEvent>().Publish(new ActivateMainShellEventArgs());   // Activate main shell and put to front of other windows
            };

            // Passing the task list as content selects the list overload of the event args
            // constructor.
            return new ToastNotificationRequestEventArgs(NotificationType.Task, title, tasks, imageSource)
                {
                    IsAlert = alert,
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight,
                    Callback = notificationClick
                };
        }

        /// <summary>
        /// Single-task desktop notifications are queued, unlike the bundled desktop ones below. The
        /// notification callback calls TryDequeue on whichever path the user's answer takes.
        /// </summary>
        public void DispatchTaskDesktopNotification(API.Model.Task task)
        {
            _desktopNotificationQueueDispatcher.PublishOrEnqueue(CreateTaskDesktopNotification(task, false));
        }

        public void DispatchTaskDesktopAlert(API.Model.Task task)
        {
            _desktopNotificationQueueDispatcher.PublishOrEnqueue(CreateTaskDesktopNotification(task, true));
        }

        /// <summary>
        /// Published directly, bypassing the queue. The login flag selects which content text the
        /// notification shows.
        /// </summary>
        public void DispatchBundledDesktopNotification(int count, Folder folderToNavigateTo, bool login)
        {
            var desktopNotificationEvent = _eventAggregator.GetEvent<DesktopNotificationEvent>();
            var notification = CreateBundledDesktopNotification(count, folderToNavigateTo, false, login);

            desktopNotificationEvent.Publish(notification);
        }

        public void DispatchBundledDesktopAlert(int count, Folder folderToNavigateTo, bool login)
        {
            var desktopNotificationEvent = _eventAggregator.GetEvent<DesktopNotificationEvent>();
            var notification = CreateBundledDesktopNotification(count, folderToNavigateTo, true, login);

            desktopNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// The on-top setting is read when the notification is built, not when it is shown, so a
        /// change made while it waits in the queue has no effect on it.
        /// </summary>
        private DesktopNotification CreateTaskDesktopNotification(API.Model.Task task, bool alert)
        {
            bool showWindowOnTop = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.ShowNotificationsOnTop);

            string title = Common.Infrastructure.Properties.Resources.ClientTitle;
            if (alert)
            {
                // The window title gets a space and the Alert resource appended only for alerts;
                // the caption also switches to the overdue text.
                title += " " + Properties.Resources.Alert;
            }

            string taskType = GetTaskTypeCaption(task.TaskType);
            string caption = alert ? string.Format(Properties.Resources.NotificationOverdueTaskCaption, taskType) : string.Format(Properties.Resources.NotificationNewTaskCaption, taskType);
            string taskIcon = GetTaskIcon(task.TaskType);
            var desktopNotification = new DesktopNotification()
            {
                Title = title,
                Caption = caption,
                ImageSource = taskIcon,
                Content = task,
                IsAlert = alert,
                TopMost = showWindowOnTop,
                Callback = notification =>
                    {
                        var desktopNotificationBase = notification as DesktopNotification;
                        // Only a DesktopNotification whose Result is DialogResult.Yes opens the
                        // task; a different implementation or any other result takes the else
                        // branch.
                        if (desktopNotificationBase != null && desktopNotificationBase.Result == DialogResult.Yes)
                        {
                            // As with the toast, opening runs on the default scheduler and the
                            // queue is advanced only after the open helper's Action returns.
                            _taskFactory.StartNew(new System.Action(() =>
                                                                     {
                                                                          _taskVerificationFactory.VerificationHelper<IOpenHelper>().Action(task);
                                                                          _desktopNotificationQueueDispatcher.TryDequeue();
                                                                      }),
                                                                      CancellationToken.None,
                                                                      TaskCreationOptions.None,
                                                                      TaskScheduler.Default);
                        }
                        else
                        {
                            // A No, a close or any other result still advances the queue, so a
                            // rejected notification does not leave the queue waiting.
                            _desktopNotificationQueueDispatcher.TryDequeue();
                        }
                    }
            };

            return desktopNotification;
        }

        /// <summary>
        /// Three inputs shape the result. Alert switches the title suffix, caption and image. Login
        /// switches the content text. The on-top flag comes from the user setting.
        /// </summary>
        private DesktopNotification CreateBundledDesktopNotification(int count, Folder folderToNavigateTo, bool alert, bool login)
        {
            bool showWindowOnTop = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.ShowNotificationsOnTop);

            string title = Common.Infrastructure.Properties.Resources.ClientTitle;
            string caption = Properties.Resources.Tasks;
            string hubImageSource = HubImageSource;

            if (alert)
            {
                title += " " + Properties.Resources.Alert;
                caption = Properties.Resources.Alerts;
                hubImageSource = AlertImageSource;
            }

            string summaryCaption = string.Format(Properties.Resources.NotificationBundleNewTasksCaption, count, caption);
            string content;

            // The login content is formatted with both count and caption. The non-login content
            // gets only the caption, so the count appears only in the summary caption.
            if (login)
            {
                content = string.Format(Properties.Resources.NotificationBundleNewTasksLoginContent, count, caption);
            }
            else
            {
                content = string.Format(Properties.Resources.NotificationBundleNewTasksContent, caption);
            }

            // Action when the user clicks on the notification
            Action<IDesktopNotification> notificationClick = notification =>
                {
                    var desktopNotificationBase = notification as DesktopNotification;
                    if (desktopNotificationBase != null && desktopNotificationBase.Result == DialogResult.Yes)
                    {
                        _eventAggregator.GetEvent<FolderSelectEvent>().Publish(folderToNavigateTo.Id);           // select folder
                        _eventAggregator.GetEvent<ActivateMainShellEvent>().Publish(new ActivateMainShellEventArgs());   // Activate main shell and put to front of other windows
                    }
                };

            return new DesktopNotification()
            {
                Title = title,
                Caption = summaryCaption,
                ImageSource = hubImageSource,
                Content = content,
                IsAlert = alert,
                TopMost = showWindowOnTop,
                Callback = notificationClick
            };
        }

        /// <summary>
        /// Method used to show a toast notification in the client when new attachments are added to a task.
        /// </summary>
        public void DispatchNewAttachmentsToastNotification(API.Model.Task task)
        {
            // The caption and content are fixed resources; the task only decides the icon, and an
            // unsupported task type throws before publishing.
            var toastNotificationEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();

            var taskIcon = GetTaskIcon(task.TaskType);
            var notification =
                new ToastNotificationRequestEventArgs(NotificationType.Info,
                                                      Properties.Resources.NewAttachmentsCaption,
                                                      Properties.Resources.NewAttachmentsContent,
                                                      taskIcon)
                {
                    NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.TopRight
                };
            toastNotificationEvent.Publish(notification);
        }

        /// <summary>
        /// Casts the raw int to the task type enum. Any value other than voice, action or stencil
        /// throws NotSupportedException, which propagates out of the calling Dispatch method before
        /// anything is published.
        /// </summary>
        private static string GetTaskIcon(int taskType)
        {
            switch ((NetCommon.TaskType)taskType)
            {
                case NetCommon.TaskType.VoiceTask:
                    return VoiceImageSource;
                case NetCommon.TaskType.ActionTask:
                    return NowImageSource;
                case NetCommon.TaskType.StencilTask:
                    return GroupImageSource;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same three-way mapping as GetTaskIcon but returns the localized type name used in
        /// captions. It throws the same NotSupportedException for other values.
        /// </summary>
        private static string GetTaskTypeCaption(int taskType)
        {
            switch ((NetCommon.TaskType)taskType)
            {
                case NetCommon.TaskType.VoiceTask:
                    return Properties.Resources.Voice;
                case NetCommon.TaskType.ActionTask:
                    return Properties.Resources.Now;
                case NetCommon.TaskType.StencilTask:
                    return Properties.Resources.GroupTask;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
