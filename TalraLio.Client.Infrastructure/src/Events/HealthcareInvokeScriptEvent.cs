/*
 * Prism event carrying a script name in a payload that cannot change. The name is set by the
 * constructor and has no setter.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class HealthcareInvokeScriptEventArgs
    {
        public string ScriptName
        {
            get;
        }

        public HealthcareInvokeScriptEventArgs(string scriptName)
        {
            ScriptName = scriptName;
        }
    }
    public class HealthcareInvokeScriptEvent : PubSubEvent<HealthcareInvokeScriptEventArgs>
    {
    }
}
