/*
 * Makes this window close before the client shuts down. A command registered with the global close
 * command does nothing when executed; all of its work happens in its CanExecute check. That check
 * always leaves the shutdown cancelled and returns false. When CanClose is set, it stores the
 * shutdown callback and closes the window, and the Closed handler then calls that callback so the
 * shutdown resumes. A script CloseWindowCanceled clears the pending state.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Module.Tasks.Behaviors
{
	public class NavigateOnShutdownBehavior : WindowBehaviorBase
	{
		private readonly IGlobalCloseCommandProxy _globalCloseCommandProxy;
		private readonly ICommand _globalCloseCommand;
		private bool _isShuttingDown;
		private Action _shutDownClientDelegate;

		public NavigateOnShutdownBehavior(IGlobalCloseCommandProxy globalCloseCommandProxy)
		{
			_globalCloseCommandProxy = globalCloseCommandProxy;
			_globalCloseCommand = new DelegateCommand<BeginShutdownEventArgs>(x => { }, CanExecuteCloseClient);
			CanClose = false;
			ResetState();
		}

		public IScriptedMethodsBoundObject JsInteractionObject { get; set; }

		public bool CanClose { get; set; }

		protected override void Subscribe()
		{
			AssociatedObject.Closed += AssociatedObject_Closed;
			_globalCloseCommandProxy.CloseCommand.RegisterCommand(_globalCloseCommand);
			if (JsInteractionObject != null)
			{
				JsInteractionObject.CloseWindowCanceled += JsInteractionObject_CloseWindowCanceled;
			}
		}

		protected override void Unsubscribe()
		{
			_globalCloseCommandProxy.CloseCommand.UnregisterCommand(_globalCloseCommand);
			if (JsInteractionObject != null)
			{
				JsInteractionObject.CloseWindowCanceled -= JsInteractionObject_CloseWindowCanceled;
			}
		}

		private void ResetState()
		{
			_isShuttingDown = false;
			_shutDownClientDelegate = null;
		}

		private Task JsInteractionObject_CloseWindowCanceled(ScriptedMethodEventArgs e)
		{
			ResetState();
			return Task.CompletedTask;
		}

		private bool CanExecuteCloseClient(BeginShutdownEventArgs args)
		{
			// A second shutdown attempt while one is pending is cancelled, and the window asks to
			// be activated instead.
			if (_isShuttingDown)
			{
				args.CancelArgs.Cancel = true;
				OnActivateRequested(EventArgs.Empty);
				return false;
			}

			// Another handler has already cancelled this shutdown, so nothing is started.
			if (args.CancelArgs.Cancel)
			{
				return false;
			}

			// Cancels the shutdown here; if the window closes, the stored callback resumes it
			// afterwards.
			args.CancelArgs.Cancel = true;

			if (!CanClose)
			{
				return false;
			}

			_isShuttingDown = true;
			_shutDownClientDelegate = args.Callback;
			AssociatedObject.Close();
			return false;
		}

		private void AssociatedObject_Closed(object sender, EventArgs e)
		{
			//Shut down here
			if (_shutDownClientDelegate != null)
			{
				_shutDownClientDelegate();
			}
		}
	}
}
