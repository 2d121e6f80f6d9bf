/*
 * Lets the page script replace this window with another task. A request records the mode and the
 * target task, subscribes to ClosedWindowEvent and raises CloseRequested through the dispatcher.
 * When the window-closed event arrives, the behavior unsubscribes and starts OpenTask on the
 * injected scheduler. OpenTask passes the task to the open helper or the preview helper.
 * CloseWindowCanceled drops the pending request and the subscription.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading.Tasks;
using TalraLio.NetCommon;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Behaviors
{
	public class OpenAnotherTaskBehavior : WindowBehaviorBase
	{
		private readonly ITaskService _taskService;
		private readonly ITaskVerificationFactory _taskVerificationFactory;
		private readonly TaskScheduler _taskScheduler;
		private readonly IDispatcher _dispatcher;
		private readonly IEventAggregator _eventAggregator;
		private const string EditOpenTaskMode = "open";
		private const string PreviewTaskMode = "preview";
		private string _mode;
		private Client.API.Model.Task _task;

		public IScriptedMethodsBoundObject JsInteractionObject { get; set; }


		public OpenAnotherTaskBehavior(ISession session, ITaskVerificationFactory taskVerificationFactory, TaskScheduler taskScheduler, IDispatcherProvider dispatcherProvider, IEventAggregator eventAggregator)
		{
			_dispatcher = dispatcherProvider.GetDispatcher();
			_taskService = session.GetService<ITaskService>();
			_taskVerificationFactory = taskVerificationFactory;
			_taskScheduler = taskScheduler;
			_eventAggregator = eventAggregator;
		}

		protected override void Subscribe()
		{
			if (JsInteractionObject != null)
			{
				JsInteractionObject.OpenAnotherTaskRequested += JsInteractionObjectOnOpenAnotherTask;
				JsInteractionObject.CloseWindowCanceled += JsInteractionObjectOnCloseWindowCanceled;
			}
		}

		protected override void Unsubscribe()
		{
			if (JsInteractionObject != null)
			{
				JsInteractionObject.OpenAnotherTaskRequested -= JsInteractionObjectOnOpenAnotherTask;
				JsInteractionObject.CloseWindowCanceled -= JsInteractionObjectOnCloseWindowCanceled;
			}
		}

		private Task JsInteractionObjectOnCloseWindowCanceled(ScriptedMethodEventArgs e)
		{
			_eventAggregator.GetEvent<ClosedWindowEvent>().Unsubscribe(OnClosedWindow);
			_task = null;
			_mode = null;
			return Task.CompletedTask;
		}

		private Task JsInteractionObjectOnOpenAnotherTask(OpenAnotherTaskRequestedEventArgs e)
		{
			_mode = e.Mode;
			// Archived tasks are not fetched. A stub is built that holds only the requested id and
			// the archived status id, and all other fields are left unset.
			_task = e.TaskStatusId == PelriRo.DictationState.Archived ? 
				new Client.API.Model.Task{Id = e.TaskId, Status = new Status{Id = PelriRo.DictationState.Archived}}: 
				_taskService.GetById(e.TaskId);
			// Subscribes with keepSubscriberReferenceAlive set to false, meaning a weak reference.
			// Any earlier subscription is removed first, so only one stays.
			_eventAggregator.GetEvent<ClosedWindowEvent>().Unsubscribe(OnClosedWindow);
			_eventAggregator.GetEvent<ClosedWindowEvent>().Subscribe(OnClosedWindow, false);
			// Queued on the dispatcher rather than raised inline, so the close request runs on the
			// dispatcher's thread.
			_dispatcher.InvokeAsync(() =>
			{
				OnCloseRequested(new CloseRequestedEventArgs());
			});
			return Task.CompletedTask;
		}

		private void OnClosedWindow(ClosedWindowEventArgs e)
		{
			// Unsubscribes first, so only the first window-closed event after a request opens a
			// task.
			_eventAggregator.GetEvent<ClosedWindowEvent>().Unsubscribe(OnClosedWindow);
			if (_task != null)
			{
				var t = new Task(() =>
				{
					OpenTask(_task);
				});
				t.Start(_taskScheduler);
			}
		}

		private void OpenTask(Client.API.Model.Task task)
		{
			// Archived status takes priority over the mode: an archived task uses the open helper
			// even in preview mode. Any mode other than the two constants opens nothing.
			if (task.Status.Id == PelriRo.DictationState.Archived || 
			    _mode == EditOpenTaskMode)
			{
				_taskVerificationFactory.VerificationHelper<IOpenHelper>().Action(task);
			}
			else if (_mode == PreviewTaskMode)
			{
				_taskVerificationFactory.VerificationHelper<ITaskPreviewHelper>().Action(task);
			}
			_task = null;
		}
	}
}
