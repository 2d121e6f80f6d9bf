/*
 * Asks its window to close, with ForceClose set, based on task updates. On each TasksUpdated event
 * the bound Task's id, locker and status id are passed to the unlock helper together with the
 * updated list. The helper decides whether to call back, and its callback raises CloseRequested.
 * Nothing happens while Task is null.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Module.Tasks.Behaviors
{
	public class CloseOnTaskUnlockBehavior : WindowBehaviorBase
	{
		private readonly INotifyUnlockHelper _notifyUnlockHelper;
		private readonly ITaskService _taskService;
		private readonly IEventAggregator _eventAggregator;
		/// <summary>
		/// Set to false by the first TaskSavedEvent and never set back, so after a save no update
		/// can close the window.
		/// </summary>
		private bool _isEnabled = true;

		public CloseOnTaskUnlockBehavior(ISession session, INotifyUnlockHelper notifyUnlockHelper, IEventAggregator eventAggregator)
		{
			_notifyUnlockHelper = notifyUnlockHelper;
			_taskService = session.GetService<ITaskService>();
			_eventAggregator = eventAggregator;
		}

		public Task Task { get; set; }

		protected override void Subscribe()
		{
			_taskService.TasksUpdated += OnTasksUpdated;
			_eventAggregator.GetEvent<TaskSavedEvent>().Subscribe(OnTaskSaved);
		}

		protected override void Unsubscribe()
		{
			_taskService.TasksUpdated -= OnTasksUpdated;
			_eventAggregator.GetEvent<TaskSavedEvent>().Unsubscribe(OnTaskSaved);
		}

		private void OnTaskSaved(TaskSavedEventArgs args)
		{
			_isEnabled = false;
		}

		private void OnTasksUpdated(object sender, IList<Task> tasks, Guid updateId)
		{
			if (_isEnabled && Task != null)
			{
				_notifyUnlockHelper.OnTasksUpdated(Task.Id, Task.LockedBy, Task.Status?.Id, tasks, n => OnCloseRequested(new CloseRequestedEventArgs(true)) );
			}
		}
	}
}
