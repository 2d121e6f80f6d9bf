/*
 * Awaits an IRecording reaching an expected State after a given call is invoked on it.
 */
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.States;
using System;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Helpers.Recorder
{
    internal interface IRecordingStateAwaiter
    {
        Task WaitStateAsync(IRecording recording, Action<IRecording> call, State expectedState);
    }
}
