using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for the ProfilingPluginInitiatedEvent
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProfilingPluginInitiatedEventArgs
    {
        /// <summary>
        /// Construct profiling plugin event holder
        /// </summary>
        public ProfilingPluginInitiatedEventArgs(string integratingSystemName)
        {
            // The name is stored as passed, with no null or empty check, and the public setter
            // lets any subscriber change it afterwards.
            IntegratingSystemName = integratingSystemName;
        }

        /// <summary>
        /// Gets or sets the IntegratingSystemName
        /// </summary>
        public string IntegratingSystemName { get; set; }
    }

    /// <summary>
    /// Used to notify the application that a profiling plugin has been initiated
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProfilingPluginInitiatedEvent : PubSubEvent<ProfilingPluginInitiatedEventArgs>
    {
    }
}
