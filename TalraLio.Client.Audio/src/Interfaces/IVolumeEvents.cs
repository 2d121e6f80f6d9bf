using System;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Volume Events for use with the IAudioManager to return to the presentation layer so the volume bars and audio status can be updated.
    /// This abstraction is convenient for now, as you will see simplier it to implement IRecordingEvents, but that is not a testable interface from the presentation layer or
    /// AudioManager.
    /// </summary>
    public interface IVolumeEvents : IDisposable
    {
        /// <summary>
        /// Peak level as a double, to drive the volume bars.
        /// </summary>
        event Action<double> PeakVolume;
    }
}
