/*
 * Collects tasks added to folders into a shared per-folder dictionary and publishes them as
 * notifications in batches. Other task-service events are forwarded straight to the toast
 * dispatcher. Each incoming batch is merged and filtered under a lock, and the first batch in a
 * window asks the bundle scheduler to arm its timer. When the timer fires, PublishNotifications
 * drains the dictionary. Escalation-folder tasks go first, for supervisors only, and the rest go
 * out per folder, or as one bundled notification after login when more than three tasks are
 * pending.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Rest.Client.Tasks.Queries;
using DevExpress.Mvvm.Native;
using Role = TalraLio.NetCommon.UserRole;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
  public class ClientNotificationManager : IClientNotificationManager
  {
    private readonly IFolderService _folderService;
    private readonly ITaskService _taskService;
    private readonly IWorkflowService _workflowService;
    private readonly ISession _session;
    private readonly IFolderNotificationFilter _folderNotificationFilter;
    private readonly ITaskNotificationDispatcher _taskNotificationDispatcher;
    private readonly IBundleScheduler _bundleScheduler;
    private readonly Dictionary<Notifier, INotifyClient> _clientNotifiers;
    /// <summary>
    /// Set on login and cleared after the next publish, so only the first batch after login can be
    /// bundled.
    /// </summary>
    private bool _firstNotificationOnLogin;
    /// <summary>
    /// True from the first queued batch until PublishNotifications runs, so later batches join the
    /// pending timer instead of re-arming it.
    /// </summary>
    private bool _bundling;
    /// <summary>
    /// Read and written only inside _lock, by the folder handler and by the timer callback.
    /// Replaced on each batch by the filter result.
    /// </summary>
    private IDictionary<Folder, IList<Task>> _filteredFolderTasks = new Dictionary<Folder, IList<Task>>();

    private readonly object _lock = new object();

    public ClientNotificationManager(ISession session, IEventAggregator eventAggregator, IFolderNotificationFilter folderNotificationFilter,
      ITaskNotificationDispatcher taskNotificationDispatcher, INotifierFactory notifierFactory, IBundleScheduler bundleScheduler,
      IThreadOptionProvider threadOptionProvider)
    {
      if (session == null)
      {
        throw new ArgumentNullException(nameof(session));
      }
      if (eventAggregator == null)
      {
        throw new ArgumentNullException(nameof(eventAggregator));
      }
      if (folderNotificationFilter == null)
      {
        throw new ArgumentNullException(nameof(folderNotificationFilter));
      }
      if (taskNotificationDispatcher == null)
      {
        throw new ArgumentNullException(nameof(taskNotificationDispatcher));
      }
      if (notifierFactory == null)
      {
        throw new ArgumentNullException(nameof(notifierFactory));
      }
      if (bundleScheduler == null)
      {
        throw new ArgumentNullException(nameof(bundleScheduler));
      }
      if (threadOptionProvider == null)
      {
        throw new ArgumentNullException(nameof(threadOptionProvider));
      }

      _folderService = session.GetService<IFolderService>();
      _taskService = session.GetService<ITaskService>();
      _workflowService = session.GetService<IWorkflowService>();
      _session = session;
      _folderNotificationFilter = folderNotificationFilter;
      _taskNotificationDispatcher = taskNotificationDispatcher;
      _bundleScheduler = bundleScheduler;
      _clientNotifiers = notifierFactory.Notifiers;

      // The timer callback is fixed here; every later ResetTimer triggers this same
      // PublishNotifications.
      _bundleScheduler.ScheduleAction(PublishNotifications);

      eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn, threadOptionProvider.Background);
    }

    private void OnLoggedIn(LoggedInEventArgs obj)
    {
      _firstNotificationOnLogin = true;
    }

    /// <summary>
    /// Each call adds another set of handlers, so calls should be paired with Unsubscribe. Only the
    /// folder handler feeds the batched path; the others dispatch immediately.
    /// </summary>
    public void Subscribe()
    {
      _folderService.TasksAddedToFolders += FolderServiceOnTasksAddedToFolders;
      _taskService.TasksSent += TaskServiceOnTasksSent;
      _taskService.TaskSentOffline += TaskServiceOnTaskSentOffline;
      _taskService.TaskUpdateErrors += TaskServiceOnTaskUpdateErrors;
      _taskService.TaskSplit += TaskServiceOnTaskSplited;
      _taskService.TaskMerge += TaskServiceOnTaskMerged;
      _taskService.NewAttachmentsOnLockedTask += TaskServiceOnNewAttachmentsOnLockedTask;
      _taskService.FileUploadErrors += TaskServiceOnFileUploadFail;
    }

    public void Unsubscribe()
    {
      _folderService.TasksAddedToFolders -= FolderServiceOnTasksAddedToFolders;
      _taskService.TasksSent -= TaskServiceOnTasksSent;
      _taskService.TaskSentOffline -= TaskServiceOnTaskSentOffline;
      _taskService.TaskUpdateErrors -= TaskServiceOnTaskUpdateErrors;
      _taskService.TaskSplit -= TaskServiceOnTaskSplited;
      _taskService.TaskMerge -= TaskServiceOnTaskMerged;
      _taskService.NewAttachmentsOnLockedTask -= TaskServiceOnNewAttachmentsOnLockedTask;
      _taskService.FileUploadErrors -= TaskServiceOnFileUploadFail;
    }

    private void PublishNotifications(object state)
    {
      lock (_lock)
      {
        // Throwing here skips resetting _bundling and clearing the dictionary, so pending tasks
        // are kept.
        if(_session.SessionInfo.UserInfo == null)
        {
          throw new ApiException(ErrorCode.NotLoggedIn);
        }

        var currentUserId = _session.SessionInfo.UserInfo.UserId;
        // Cleared while the lock is held. A batch that waited on the lock then sees false and arms
        // a new timer.
        _bundling = false;
        _bundleScheduler.StopTimer();

        // Escalation tasks are removed from the dictionary here, so they are neither counted nor
        // sent again as added tasks.
        TasksEscalated();

        // Counted before author filtering. For example, 2 tasks in one folder and 2 in another
        // give 4, which bundles after login even if some of them are the user's own.
        var tasksAddedCount = _filteredFolderTasks.Sum(x => x.Value.Count);

        // Sorted by Name, then by whether the folder is not an Authority folder in descending
        // order. The query is lazy and is enumerated by the notify methods before Clear runs.
        var folders = _filteredFolderTasks.Keys
            .OrderBy(x => x.Name)
            .OrderBy(x => x.FolderType != TalraLioFolderType.Authority, ListSortDirection.Descending);

        if(_firstNotificationOnLogin && tasksAddedCount > 3)
        {
          TasksAddedBundled(currentUserId, folders);
        }
        else
        {
          TasksAdded(currentUserId, folders);
        }

        //all tasks notified or none to notify
        _filteredFolderTasks.Clear();
        _firstNotificationOnLogin = false;
      }
    }

    /// <summary>
    /// Sends one bundled TaskAdded notification covering every folder. folders.First() exists
    /// whenever any task remains, because each task comes from a folder key.
    /// </summary>
    private void TasksAddedBundled(Guid currentUserId, IEnumerable<Folder> folders)
    {
      var tasks = new List<Task>();

      _filteredFolderTasks.ForEach(x =>
      {
        // Tasks the current user authored or submitted are dropped; if none remain, nothing is
        // sent.
        tasks.AddRange(x.Value.Where(y => (y.Author != currentUserId) && y.SubmittedBy != currentUserId));
      });

      if (tasks.Any())
      {
        _clientNotifiers[Notifier.TaskAdded].Notify(tasks, folders.First(), true); //Send the top one because it won't matter
      }
    }

    private void TasksAdded(Guid currentUserId, IEnumerable<Folder> folders)
    {
      foreach(var folder in folders)
      {
        var tasks = new List<Task>();
        // Indexing is valid because folders is built from this dictionary's own keys.
        tasks.AddRange(_filteredFolderTasks[folder].Where(x => (x.Author != currentUserId) && x.SubmittedBy != currentUserId));

        if (tasks.Any())
        {
          _clientNotifiers[Notifier.TaskAdded].Notify(tasks, folder, false);
        }
      }
    }

    private void TasksEscalated()
    {
      // For users without the Supervisor role, an escalation folder stays in the dictionary and
      // goes out with the ordinary added-task notifications.
      if (IsAlertsAvailable == false) return;

      // Only the first Escalation folder found is handled. Its tasks are not filtered by author,
      // and it is bundled when this is the first publish after login and the folder holds more
      // than 3 tasks.
      var escFolder =  _filteredFolderTasks.Keys.FirstOrDefault(x => x.FolderType == TalraLioFolderType.Escalation);
      if (escFolder == null) return;

      _clientNotifiers[Notifier.TaskEscalated].Notify(_filteredFolderTasks[escFolder], escFolder ,_firstNotificationOnLogin && _filteredFolderTasks[escFolder].Count > 3);
      _filteredFolderTasks.Remove(escFolder);
    }

    private void FolderServiceOnTasksAddedToFolders
        (object sender, IDictionary<Folder, IList<Task>> folderTasks, Guid updateId)
    {
      lock(_lock)
      {
        // A new folder stores the incoming list itself, and later batches append to that list.
        folderTasks.ToList().ForEach(x =>
        {
          if(_filteredFolderTasks.ContainsKey(x.Key))
          {
            _filteredFolderTasks[x.Key].AddRange(x.Value);
          }
          else
          {
            _filteredFolderTasks[x.Key] = x.Value;
          }
        });

        // The filter sees the whole accumulated dictionary, not just the new batch.
        _filteredFolderTasks = _folderNotificationFilter.FilterFolderNotifications(_filteredFolderTasks);

      }

      // Checked outside the lock, so only the first batch since the last publish arms the timer.
      // For example, batches at 0 s and 2 s are both published 5 s after the first, once the
      // scheduler's conditions hold.
      if(!_bundling)
      {
        _bundling = true;

        _bundleScheduler.ResetTimer();
      }
    }

    protected void TaskServiceOnTasksSent(object sender, IList<Task> tasks)
    {
      // Workflows are fetched once for all tasks, and every task's toast receives the full list.
      var workflows = GetWorkflowsForTasks(tasks.ToArray()).ToList();
      foreach(var task in tasks)
      {
        _taskNotificationDispatcher.DispatchTaskSentToastNotification(task, workflows);
      }
    }

    private void TaskServiceOnTaskSentOffline(object sender, Task task)
    {
      _taskNotificationDispatcher.DispatchTaskSentOfflineToastNotification(task);
    }

    private void TaskServiceOnTaskUpdateErrors(object sender, TaskErrorEventArgument args)
    {
      _taskNotificationDispatcher.DispatchTaskUpdateErrors(args);
    }

    private void TaskServiceOnTaskSplited(object sender, TaskSplitEventArgument task)
    {
      _taskNotificationDispatcher.DispatchTaskSplitToastNotification(task);
    }

    private void TaskServiceOnTaskMerged(object sender, TaskMergeEventArgument task)
    {
      _taskNotificationDispatcher.DispatchTaskMergedToastNotification(task);
    }

    private void TaskServiceOnNewAttachmentsOnLockedTask(object sender, IList<Task> tasks)
    {
      foreach(var task in tasks)
      {
        _taskNotificationDispatcher.DispatchNewAttachmentsToastNotification(task);
      }
    }

    private void TaskServiceOnFileUploadFail(object sender, FileUploadErrorEventArgument args)
    {
      _taskNotificationDispatcher.DispatchFileUploadErrorsToastNotification(args);
    }

    private IEnumerable<Workflow> GetWorkflowsForTasks(params Task[] tasks)
    {
      // Runs one query per distinct author. Each query is started through Task.Run and blocked on
      // with Result, so the handler waits for all of them.
      var authors = tasks.Select(x => x.Author).Distinct().ToList();
      var workflows = new List<Workflow>();

      foreach(var author in authors)
      {
        var queryResult = System.Threading.Tasks.Task.Run(() => _workflowService.GetWorkflowsAsync(new FilteredQueryParameters { UserId = author })).Result;
        workflows.AddRange(queryResult.Items);
      }

      // Duplicates by Id are removed, keeping the first occurrence.
      return workflows.Distinct(new WorkflowEqualityComparer());
    }

        [ExcludeFromCodeCoverage]
        private class WorkflowEqualityComparer : EqualityComparer<Workflow>
        {
            /// <summary>
            /// Two nulls are equal, a null and a non-null are not, and otherwise the Ids decide;
            /// null hashes to 0 to match.
            /// </summary>
            public override bool Equals(Workflow x, Workflow y)
            {
                if((x == null && y != null) || (y == null && x != null))
                {
                    return false;
                }

                return (y == null) || (x.Id == y.Id);
            }

            public override int GetHashCode(Workflow obj)
            {
                return (obj != null) ? obj.Id.GetHashCode() : 0;
            }
        }

    /// <summary>
    /// Tests the Supervisor bit of the role flags, so combined roles that include it also qualify.
    /// False when no user is logged in.
    /// </summary>
    public bool IsAlertsAvailable => _session.SessionInfo.UserInfo != null && ((_session.SessionInfo.UserInfo.UserRole & Role.Supervisor) == Role.Supervisor);
  }
}
