/*
 * Carries the recorder state that a state-change event reports, fixed when the event is raised.
 */
using System;

namespace TalraLio.Module.Tasks.Helpers.Recorder.EventArgs
{
    public sealed class StateChangedEventArgs : System.EventArgs
    {
        public StateChangedEventArgs(RecorderState state)
        {
            NewState = state;
        }

        public RecorderState NewState { get; }
    }
}
