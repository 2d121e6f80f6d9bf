using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event args for the SettingsUpdatedEvent 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsUpdatedEventArgs
    {
    }

    /// <summary>
    /// An object defining the event associated with the SettingsUpdated event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsUpdatedEvent : PubSubEvent<SettingsUpdatedEventArgs>
    {
    }
}
