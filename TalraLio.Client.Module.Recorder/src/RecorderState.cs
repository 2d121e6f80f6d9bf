/*
 * Fixed snapshot of the recorder's state, record mode, context and playback-only flag. The
 * constructor sets each property once, and every setter is private.
 */
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Client.Module.Recorder
{
    public class RecorderState
    {
        public State State { get;  private set; }
        public RecordMode RecordMode { get; private set; }

        public RecorderContext Context { get; private set; }

        public bool PlaybackOnly { get; private set; }
    
        public RecorderState(State state, RecordMode recordMode, bool playbackOnly, RecorderContext recorderContext)
        {
            Context = recorderContext;
            State = state;
            RecordMode = recordMode;
            PlaybackOnly = playbackOnly;
        }
    }
}
