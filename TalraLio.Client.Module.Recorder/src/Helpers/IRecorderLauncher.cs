/*
 * Mirrors the five calls of the COM IBHRecorderLauncher and adds a LaunchRecorder event.
 */
using System;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IRecorderLauncher
    {
        event Action LaunchRecorder;

        void Initialise();
        
        void Uninitialise();

        void Start();

        void Stop();

        void UpdateConfiguration();
    }
}
