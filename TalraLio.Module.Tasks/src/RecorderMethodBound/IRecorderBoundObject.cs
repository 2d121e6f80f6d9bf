/*
 * Turns recorder operations requested through scripted calls into .NET events, one per operation,
 * each with its own argument type such as position, record mode or password. Handlers are Func
 * delegates that return Task, so whoever raises an event can await the handler.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.RecorderMethodBound
{
    internal interface IRecorderBoundObject
    {
        event Func<RecorderLoadCompleteEventArgs, Task> RecorderLoadCompleteRequested;
        event Func<ScriptedMethodEventArgs, Task> PlayRequested;
        event Func<ScriptedMethodEventArgs, Task> PauseRequested;
        event Func<ScriptedMethodEventArgs, Task> StopRequested;
        event Func<SetPositionEventArgs, Task> SetPositionRequested;
        event Func<ScriptedMethodEventArgs, Task> FastForwardRequested;
        event Func<ScriptedMethodEventArgs, Task> RewindRequested;
        event Func<ScriptedMethodEventArgs, Task> RecordRequested;
        event Func<SetRecordModeEventArgs, Task> SetRecordModeRequested;
        event Func<SetPasswordProtectedEventArgs, Task> SetPasswordProtectedRequested;
        event Func<UnlockPasswordProtectedEventArgs, Task> UnlockPasswordProtectedRequested;
        /// <summary>
        /// If several handlers subscribe, invoking this multicast Func yields only the last
        /// handler's Task&lt;bool&gt;, so only that result is seen.
        /// </summary>
        event Func<ScriptedMethodEventArgs, Task<bool>> ImportAudioRequestedFunc;
        event Func<ToggleMiniPlayerEventArgs, Task> ToggleMiniPlayerRequested;
        event Func<ScriptedMethodEventArgs, Task> SaveRecordingRequested;
        event Func<ScriptedMethodEventArgs, Task> DiscardRecordingRequested;
    }
}
