/*
 * Delivers a task's recording through the onInitialised callback rather than a return value. It
 * takes an int progress reporter for downloading and a cancellation token.
 */
using System;
using System.Threading;
using TalraLio.Client.API.Model;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface ITaskRecordingProvider
    {
        void Initialise(
            ITaskViewModel task,
            Action<IRecording> onInitialised,
            IProgress<int> downloadProgress,
            CancellationToken cancellationToken);
    }
}
