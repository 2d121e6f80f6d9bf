/*
 * Wraps one IRecording with task-returning transport commands. Stop, Play, Rewind, FastForward and
 * Record pass the matching call and target state to the state awaiter, so each task finishes once
 * the recording reports that state or the awaiter's wait ends. Password protection is set through
 * the dispatcher, while the other members call the recording directly.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Module.Tasks.Helpers.Recorder.Implementation
{
    internal sealed class AsyncRecording : IAsyncRecording
    {
        private readonly IRecording _recording;
        private readonly IRecordingStateAwaiter _recordingStateAwaiter; 
        private readonly IApplicationDispatcherWrapper _voiceDispatcher;

        public AsyncRecording(IRecording recording, IRecordingStateAwaiter recordingStateAwaiter, IApplicationDispatcherWrapper voiceDispatcher)
        {
            _recording = recording ?? throw new ArgumentNullException(nameof(recording));
            _recordingStateAwaiter = recordingStateAwaiter ?? throw new ArgumentNullException(nameof(recordingStateAwaiter));
            _voiceDispatcher = voiceDispatcher ?? throw new ArgumentNullException(nameof(voiceDispatcher));
        }

        public Task Stop()
        {
            return _recordingStateAwaiter.WaitStateAsync(_recording, r => r.Stop(), State.Idle);
        }

        public Task Play()
        {
            return _recordingStateAwaiter.WaitStateAsync(_recording, r => r.Play(), State.Play);
        }

        public IRecordingEvents GetEvents()
        {
            return _recording.GetEvents();
        }

        /// <summary>
        /// Moving the position while playing stops playback first, sets the position and then
        /// resumes. For a playing recording, SetPosition(500) gives Stop, SetPosition(500), Play,
        /// while a recording in any other state only has its position set.
        /// </summary>
        public async Task SetPosition(int position)
        {
            var isPlaying = _recording.State == State.Play;
            if (isPlaying)
            {
                await Stop();
            }

            _recording.SetPosition(position);
            
            if (isPlaying)
            {
                await Play();
            }
        }

        public Task Rewind()
        {
            return _recordingStateAwaiter.WaitStateAsync(_recording, r => r.Rewind(), State.Rewind);
        }

        public Task FastForward()
        {
            return _recordingStateAwaiter.WaitStateAsync(_recording, r => r.FastForward(), State.FastForward);
        }

        public Task Record()
        {
            return _recordingStateAwaiter.WaitStateAsync(_recording, r => r.Record(), State.Record);
        }

        public void SetRecordMode(RecordMode recordMode)
        {
            _recording.RecordMode = recordMode;
        }

        /// <summary>
        /// Runs through the dispatcher and yields the recording's result as the task's value.
        /// </summary>
        public Task<bool> SetPasswordProtected(bool isSecuring)
        {
            return _voiceDispatcher.InvokeAsync(() => _recording.SetPasswordProtected(isSecuring));
        }

        /// <summary>
        /// Disposing also disposes the wrapped recording, so it must not be used after this.
        /// </summary>
        public void Dispose()
        {
            _recording.Dispose();
        }

        public bool ValidatePassword(string password)
        {
            return _recording.CheckPassword(password);
        }
    }
}
