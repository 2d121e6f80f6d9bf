using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// An object holding the event definition associated with the SettingsClosed event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsClosedEventArgs
    {
        /// <summary>
        /// Determines if the user has saved changes to the settings
        /// </summary>
        public bool SettingsChanged { get; set; }

        /// <summary>
        /// Determine whether the active folders files should be refreshed
        /// </summary>
        public bool RequiresCurrentFolderRefresh { get; set; }
    }

    /// <summary>
    /// An event which is raised when the settings control is closed
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SettingsClosedEvent : PubSubEvent<SettingsClosedEventArgs>
    {
    }
}
