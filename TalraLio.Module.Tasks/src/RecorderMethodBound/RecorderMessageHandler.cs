/*
 * Turns commands from COM clients into awaited .NET events and reports each outcome back as a JSON
 * string. Each public command builds an event-args object from its parameters and awaits the
 * matching protected virtual On... method, which raises the event. It then serializes a
 * JSPostResponse that holds a success flag and a message. In most commands, an exception from a
 * handler is caught and its message is returned with a false flag, so the caller gets a failure
 * reply instead of an exception. The event-args classes at the end carry the parameters.
 */
using TalraLio.Client.Infrastructure.States;
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks.RecorderMethodBound
{
	/// <summary>
	/// AutoDual generates a class interface that exposes the public methods to COM clients for both
	/// early and late binding, so renaming a method or changing its signature changes that
	/// interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class RecorderMessageHandler : IRecorderBoundObject
	{
		/// <summary>
		/// The events use Func returning Task so their handlers can be awaited. With several
		/// subscribers, ?.Invoke returns only the last subscriber's task, so only that task is
		/// awaited.
		/// </summary>
		public event Func<RecorderLoadCompleteEventArgs, Task> RecorderLoadCompleteRequested;
		public event Func<ScriptedMethodEventArgs, Task> PlayRequested;
		public event Func<ScriptedMethodEventArgs, Task> PauseRequested;
		public event Func<ScriptedMethodEventArgs, Task> StopRequested;
		public event Func<SetPositionEventArgs, Task> SetPositionRequested;
		public event Func<ScriptedMethodEventArgs, Task> FastForwardRequested;
		public event Func<ScriptedMethodEventArgs, Task> RewindRequested;
		public event Func<ScriptedMethodEventArgs, Task> RecordRequested;
		public event Func<SetRecordModeEventArgs, Task> SetRecordModeRequested;
		public event Func<SetPasswordProtectedEventArgs, Task> SetPasswordProtectedRequested;
		public event Func<UnlockPasswordProtectedEventArgs, Task> UnlockPasswordProtectedRequested;
		/// <summary>
		/// Unlike the other events, this one returns a result: the handler's bool becomes the
		/// success flag of ImportAudio's reply. With several subscribers, only the last one's value
		/// is returned.
		/// </summary>
		public event Func<ScriptedMethodEventArgs, Task<bool>> ImportAudioRequestedFunc;
		public event Func<ToggleMiniPlayerEventArgs, Task> ToggleMiniPlayerRequested;
		public event Func<ScriptedMethodEventArgs, Task> SaveRecordingRequested;
		public event Func<ScriptedMethodEventArgs, Task> DiscardRecordingRequested;

		public async Task<string> Play()
		{
			JSPostResponse response = null;
			try
			{
				// Awaiting here makes a fault in the handler's returned task rethrow inside the
				// try, where it becomes a failure reply instead of escaping to the COM caller.
				await OnPlayRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				// Only the exception message goes back to the caller; the exception type and stack
				// trace are not included.
				response = new JSPostResponse(false, e.Message);
			}

			// Json.NET serializes JSPostResponse, so the property names in the reply follow that
			// class.
			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> Pause()
		{
			JSPostResponse response = null;
			try
			{
				await OnPauseRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> SetPosition(int position)
		{
			JSPostResponse response = null;
			try
			{
				// The position is forwarded to handlers unchanged; no range check is done here.
				var eventArgs = new SetPositionEventArgs(position);
				await OnSetPositionRequested(eventArgs);
			}
			catch
			{
			}
			finally
			{
				response = new JSPostResponse(true, string.Empty);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> RecorderLoadComplete(string taskId, bool isNewDraft, bool isReadonly)
		{
			JSPostResponse response = null;
			try {
				// taskId arrives as a string and is parsed here. A value that Guid.Parse rejects
				// throws FormatException, which the catch turns into a failure reply carrying its
				// message.
				var eventArgs = new RecorderLoadCompleteEventArgs(Guid.Parse(taskId), isNewDraft, isReadonly);
				await RecorderLoadCompleteRequested(eventArgs);
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> Stop()
		{
			JSPostResponse response = null;
			try
			{
				await OnStopRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> FastForward()
		{
			JSPostResponse response = null;
			try
			{
				await OnFastForwardRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> Rewind()
		{
			JSPostResponse response = null;
			try
			{
				await OnRewindRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> Record()
		{
			JSPostResponse response = null;
			try
			{
				await OnRecordRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> SetRecordMode(RecordMode recordMode)
		{
			JSPostResponse response = null;
			try
			{
				// The recordMode value is forwarded to handlers unchanged.
				var eventArgs = new SetRecordModeEventArgs(recordMode);
				await OnSetRecordModeRequested(eventArgs);
			}
			catch
			{
			}
			finally
			{
				response = new JSPostResponse(true, string.Empty);
			}

			return JsonConvert.SerializeObject(response);
		}

		/// <returns>
		/// false if the request may take some time, e.g. in the server world.
		/// true if the request has already completed (or failed).
		/// </returns>
		public async Task<string> ImportAudio()
		{
			JSPostResponse response = null;
			try
			{
				var eventArgs = new ScriptedMethodEventArgs();
				var result = await OnImportAudioRequested(eventArgs);
				// The handler's bool is passed straight through as the reply flag, so a false
				// reply with an empty message means the handler returned false rather than threw.
				response = new JSPostResponse(result, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> SaveRecording()
		{
			JSPostResponse response = null;
			try
			{
				await OnSaveRecordingRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> DiscardRecording()
		{
			JSPostResponse response = null;
			try
			{
				await OnDiscardRecordingRequested(new ScriptedMethodEventArgs());
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> ToggleMiniPlayer(bool toggleOn)
		{
			JSPostResponse response;
			try
			{
				var eventArgs = new ToggleMiniPlayerEventArgs(toggleOn);
				await OnToggleMiniPlayerRequested(eventArgs);
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> SetPasswordProtected(string password, bool isSecuring)
		{
			JSPostResponse response = null;
			try
			{
				// The password string is handed to every subscriber inside the event args; this
				// class does not keep it after the call.
				var eventArgs = new SetPasswordProtectedEventArgs(password, isSecuring);
				await OnSetPasswordProtectedRequested(eventArgs);
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		public async Task<string> UnlockPasswordProtected(string password)
		{
			JSPostResponse response = null;
			try
			{
				// The password is forwarded as given; whether it unlocks anything is decided by
				// the subscribers.
				var eventArgs = new UnlockPasswordProtectedEventArgs(password);
				await OnUnlockPasswordProtectedRequested(eventArgs);
				response = new JSPostResponse(true, string.Empty);
			}
			catch (Exception e)
			{
				response = new JSPostResponse(false, e.Message);
			}

			return JsonConvert.SerializeObject(response);
		}

		/// <summary>
		/// Each On... method awaits the event's task, or Task.CompletedTask when nobody is
		/// subscribed, so a command with no handler completes as a successful no-op. Because these
		/// methods are protected virtual, a subclass can override them to change how an event is
		/// raised.
		/// </summary>
		protected virtual async Task OnPlayRequested(ScriptedMethodEventArgs e)
		{
			await (PlayRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnPauseRequested(ScriptedMethodEventArgs e)
		{
			await (PauseRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnStopRequested(ScriptedMethodEventArgs e)
		{
			await (StopRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnSetPositionRequested(SetPositionEventArgs e)
		{
			await (SetPositionRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnRecorderLoadCompleteRequested(RecorderLoadCompleteEventArgs e)
		{
			await (RecorderLoadCompleteRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnFastForwardRequested(ScriptedMethodEventArgs e)
		{
			await (FastForwardRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnRewindRequested(ScriptedMethodEventArgs e)
		{
			await (RewindRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnRecordRequested(ScriptedMethodEventArgs e)
		{
			await (RecordRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnSetRecordModeRequested(SetRecordModeEventArgs e)
		{
			await (SetRecordModeRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnSetPasswordProtectedRequested(SetPasswordProtectedEventArgs e)
		{
			await (SetPasswordProtectedRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnUnlockPasswordProtectedRequested(UnlockPasswordProtectedEventArgs e)
		{
			await (UnlockPasswordProtectedRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task<bool> OnImportAudioRequested(ScriptedMethodEventArgs e)
		{
			return await ImportAudioRequestedFunc(e);
		}

		protected virtual async Task OnSaveRecordingRequested(ScriptedMethodEventArgs e)
		{
			await (SaveRecordingRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnDiscardRecordingRequested(ScriptedMethodEventArgs e)
		{
			await (DiscardRecordingRequested?.Invoke(e) ?? Task.CompletedTask);
		}

		protected virtual async Task OnToggleMiniPlayerRequested(ToggleMiniPlayerEventArgs e)
		{
			await (ToggleMiniPlayerRequested?.Invoke(e) ?? Task.CompletedTask);
		}
	}

	/// <summary>
	/// Carries the password and the isSecuring flag from SetPasswordProtected to the handlers.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SetPasswordProtectedEventArgs : ScriptedMethodEventArgs
	{
		public SetPasswordProtectedEventArgs(string password, bool isSecuring)
		{
			Password = password;
			IsSecuring = isSecuring;
		}

		public string Password { get; }
		public bool IsSecuring { get; }
	}

	/// <summary>
	/// Carries the requested position from SetPosition to the handlers.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SetPositionEventArgs : ScriptedMethodEventArgs
	{
		public SetPositionEventArgs(int position)
		{
			Position = position;
		}

		/// <summary>
		/// This is the only settable property among these args, so a handler can change Position
		/// after construction.
		/// </summary>
		public int Position { get; set; }
	}

	/// <summary>
	/// Carries the requested RecordMode from SetRecordMode to the handlers as NewMode.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SetRecordModeEventArgs : ScriptedMethodEventArgs
	{
		public SetRecordModeEventArgs(RecordMode recordMode)
		{
			NewMode = recordMode;
		}

		public RecordMode NewMode { get; }
	}

	/// <summary>
	/// Carries the on/off flag from ToggleMiniPlayer to the handlers.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ToggleMiniPlayerEventArgs : ScriptedMethodEventArgs
	{
		public ToggleMiniPlayerEventArgs(bool toggleOn)
		{
			ToggleOn = toggleOn;
		}

		public bool ToggleOn { get; }
	}

	/// <summary>
	/// Carries the password from UnlockPasswordProtected to the handlers.
	/// </summary>
	public class UnlockPasswordProtectedEventArgs : ScriptedMethodEventArgs
	{
		public UnlockPasswordProtectedEventArgs(string password)
		{
			Password = password;
		}

		public string Password { get; }
	}
}
