/*
 * Keeps a window from closing directly and routes its close through the embedded web page. A
 * normal close is cancelled and ActivateRequested is raised; when CanClose is set and the browser
 * is initialized, the browser is first sent to CloseUrl. When the page's script object raises
 * CloseWindowRequested, WebView2 is shut down and Close(true) is queued on the dispatcher.
 * Close(true) sets the force flag, so the Closing event that follows is let through.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Module.Tasks.Behaviors
{
	public class BrowserDrivenCloseBehavior : WindowBehaviorBase
	{
		private readonly IDispatcher _dispatcher;
		/// <summary>
		/// Static, so this one lock object is shared by every instance of the behavior.
		/// </summary>
		private static readonly object Lock = new object();
		private bool _forceClose;

		public string CloseUrl { get; set; } = string.Empty;

		public BrowserDrivenCloseBehavior(IDispatcherProvider dispatcherProvider)
		{
			_dispatcher = dispatcherProvider.GetDispatcher();
			CanClose = false;
		}

		public WebBrowser WebBrowser { get; set; }

		public IScriptedMethodsBoundObject JsInteractionObject { get; set; }

		public bool CanClose { get; set; }

		protected override void Subscribe()
		{
			AssociatedObject.Closing += AssociatedObject_Closing;
			if (JsInteractionObject != null)
			{
				JsInteractionObject.CloseWindowRequested += JsInteractionObject_CloseWindowRequested;
			}
		}

		protected override void Unsubscribe()
		{
			AssociatedObject.Closing -= AssociatedObject_Closing;
			if (JsInteractionObject != null)
			{
				JsInteractionObject.CloseWindowRequested -= JsInteractionObject_CloseWindowRequested;
			}
		}

		private Task JsInteractionObject_CloseWindowRequested(ScriptedMethodEventArgs e)
		{
			WebBrowser.ShutDownWebView2(); 
			
			_dispatcher.InvokeAsync(() => 
			{
				Close(true);
			});
			return Task.CompletedTask;
		}

		public void Close(bool forceClose)
		{
			lock (Lock)
			{
				// Once a forced close has begun, later calls return without calling Close again.
				if (_forceClose)
				{
					return;
				}

				_forceClose = forceClose;
			}

			AssociatedObject.Close();
		}

		private void AssociatedObject_Closing(object sender, CancelEventArgs e)
		{
			if (!_forceClose)
			{
				if (CanClose && WebBrowser.IsInitialized)
				{
					WebBrowser.ChangeUrl(CloseUrl);
				}

				e.Cancel = true;

				OnActivateRequested(EventArgs.Empty);
			}
		}
	}
}
