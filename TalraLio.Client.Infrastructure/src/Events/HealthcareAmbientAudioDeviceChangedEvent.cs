/*
 * Prism event carrying a script name and a selected audio device name. Both properties are
 * get-only and set once in the constructor, so a payload cannot change after it is published.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class
        HealthcareAmbientAudioDeviceChangedEventArgs
    {
        public string ScriptName
        {
            get;
        }

        public string SelectedAudioDeviceName
        {
            get;
        }

        public HealthcareAmbientAudioDeviceChangedEventArgs(string scriptName, string selectedAudioDeviceName)
        {
            ScriptName = scriptName;
            SelectedAudioDeviceName = selectedAudioDeviceName;
        }
    }
    public class
        HealthcareAmbientAudioDeviceChangedEvent : PubSubEvent<HealthcareAmbientAudioDeviceChangedEventArgs>
    {
    }
}
