using TalraLio.Client.Infrastructure.States;
using System;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Controls recording and playback of the audio of a job.
    /// </summary>
    public interface IRecording : ISecurity, IDisposable
    {
        /// <summary>
        /// Transport commands for the recording. State and RecordMode reflect the recorder.
        /// </summary>
        void Record();

        void Stop();

        void Play();

        void Rewind();

        void FastForward();

        void JumpToStart();

        void JumpToEnd();

        /// <summary>
        /// Position uses the same units as the PositionChanged and LengthChanged events.
        /// </summary>
        void SetPosition(long position);

        bool PlaybackOnly { get; }

        IRecordingEvents GetEvents();

        RecordMode RecordMode { get; set; }

        State State { get; }
    }
}
