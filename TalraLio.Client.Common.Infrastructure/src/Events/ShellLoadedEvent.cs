using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Arguments for <see cref="ShellLoadedEvent"/>
    /// </summary>
    public class ShellLoadedEventArgs
    {
        /// <summary>
        /// Indicates if the shell is minimized
        /// </summary>
        public bool StartMinimized { get; set; }
    }

    /// <summary>
    /// Event indicating the Shell has been loaded.
    /// </summary>
    public class ShellLoadedEvent : PubSubEvent<ShellLoadedEventArgs>
    {
    }
}
