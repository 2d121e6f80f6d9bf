/*
 * Base class for behaviors attached to a Window. Attaching hooks Closed and calls the subclass's
 * Subscribe. Detaching, and also the window's Closed event, call Unsubscribe, so Unsubscribe can
 * run twice for one window. Subclasses raise ActivateRequested and CloseRequested to ask listeners
 * to activate or close the window.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace TalraLio.Module.Tasks.Behaviors
{
	public abstract class WindowBehaviorBase : Behavior<Window>
	{
		protected abstract void Subscribe();

		protected abstract void Unsubscribe();

		public event EventHandler ActivateRequested;

		public event EventHandler<CloseRequestedEventArgs> CloseRequested;

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.Closed += AssociatedObject_Closed;
			Subscribe();
		}

		protected override void OnDetaching()
		{

			AssociatedObject.Closed -= AssociatedObject_Closed;
			Unsubscribe();
			base.OnDetaching();
		}

		private void AssociatedObject_Closed(object sender, EventArgs e)
		{
			Unsubscribe();
		}

		protected virtual void OnActivateRequested(EventArgs args)
		{
		    ActivateRequested?.Invoke(this, args);
		}

		protected virtual void OnCloseRequested(CloseRequestedEventArgs args)
		{
		    CloseRequested?.Invoke(this, args);
		}

	}

	/// <summary>
	/// Tells whether a close request should be forced; this is false unless the constructor is
	/// given true.
	/// </summary>
	public class CloseRequestedEventArgs : EventArgs
	{
		public CloseRequestedEventArgs(bool forceClose = false)
		{
			ForceClose = forceClose;
		}

		public bool ForceClose { get; }
	}
}
