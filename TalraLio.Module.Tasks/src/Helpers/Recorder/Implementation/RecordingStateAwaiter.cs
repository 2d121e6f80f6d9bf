/*
 * Invokes a command on a recording and waits, at most 250 ms, until its StateChanged event reports
 * the expected state. A timeout ends the wait without an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Module.Tasks.Helpers.Recorder.Implementation
{
    internal sealed class RecordingStateAwaiter : IRecordingStateAwaiter
    {
        private const int StateAwaitMillisecondTimeout = 250;
        
        public async Task WaitStateAsync(IRecording recording, Action<IRecording> call, State expectedState)
        {
            if (recording.State == expectedState)
            {
                return;
            }

            var recordingEvents = recording.GetEvents();
            var semaphore = new SemaphoreSlim(0, 1);

            void StateChanged(State state)
            {
                if (state == expectedState)
                {
                    // Release can come after the finally block has disposed the semaphore, or find
                    // the count already at its maximum of 1 after a second matching event, and
                    // both cases are ignored.
                    try
                    {
                        semaphore.Release();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (SemaphoreFullException)
                    {
                    }
                }
            }

            try
            {
                recordingEvents.StateChanged += StateChanged;

                // State is checked again after subscribing, so a change that landed before the
                // handler was attached does not cause a needless call and wait.
                if (recording.State != expectedState)
                {
                    call(recording);
                    await semaphore.WaitAsync(StateAwaitMillisecondTimeout);
                }
            }
            finally
            {
                recordingEvents.StateChanged -= StateChanged;
                semaphore.Dispose();
            }
        }
    }
}
