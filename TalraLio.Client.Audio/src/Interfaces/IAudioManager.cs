using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using System;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// The Client.APIs root object, you will find a member serviceProvider property.
    /// The ServiceProvider is set in the chain of responsibility of the session initialisation.
    /// During bootstrapping this callback is also used to create an AudioManager
    /// There is no need to explicitly dispose or release the AudioManager.
    /// It retains the instance between jobs and manages the lifetime through the ChainOfResponsibility. With 
    /// Dispose being linked to release of the session.
    /// 
    /// It is not thread safe and must ALL be called from the UI(dispatcher) thread.
    /// </summary>
    public interface IAudioManager : IDisposable
    {
        /// <summary>
        /// Asynchronous initialisation, to be completed before the manager is used.
        /// </summary>
        Task Initialise();

        /// <summary>
        /// This is a convenience method to aggregate the communication to labels and volumebars from the recorder.
        /// Currently RibbonBases expect the recorder and it's events, which in turn have a "work list item"/scan-job reference within it.
        /// </summary>
        /// <param name="recordingEvents">the events to expose through a simplified IVolumeEvents interface for labels and volumebars</param>
        /// <returns>the events from the recording</returns>
        IVolumeEvents GetVolumeEvents(IRecordingEvents recordingEvents);

        /// <summary>
        /// Whether the site has been configured.
        /// </summary>
        bool SecurityConfigured { get; }
    }
}
