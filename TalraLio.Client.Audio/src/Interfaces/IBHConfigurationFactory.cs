/*
 * Contract for creating the configuration events, control, helper and audio notification COM
 * objects used by the audio layer.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Interfaces
{
    public interface IBHConfigurationFactory
    {
        IBHConfigurationEvents2 CreateEvents();

        IBHConfigurationControl CreateControl();

        IBHConfigurationHelper2 CreateConfigurationHelper();

        IBHAudioNotification CreateAudioNotification();
    }
}
