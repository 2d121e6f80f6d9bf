/*
 * Prism event pairing a script name with an IsEnabled flag. The payload's get-only properties are
 * assigned only in its constructor, so subscribers receive fixed values.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class
        HealthcareAmbientSettingsEventArgs
    {
        public string ScriptName
        {
            get;
        }

        public bool IsEnabled
        {
            get;
        }

        public HealthcareAmbientSettingsEventArgs(string scriptName, bool isEnabled)
        {
            ScriptName = scriptName;
            IsEnabled = isEnabled;
        }
    }
    public class
        HealthcareAmbientSettingsEvent : PubSubEvent<HealthcareAmbientSettingsEventArgs>
    {
    }
}
