using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event args for the SettingsOpenedEvent 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsOpenedEventArgs
    {
    }

    /// <summary>
    /// An object defining the event associated with the SettingsOpened event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsOpenedEvent : PubSubEvent<SettingsOpenedEventArgs>
    {
    }
}
