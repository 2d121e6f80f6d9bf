using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for ProfilingAddInLoadedEvent
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddInLoadedEventArgs
    {
        /// <summary>
        /// Gets or sets the Id of the AddIn that was loaded
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Name of the AddIn that was loaded
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Used to notify the application that the addins have been loaded and initialised
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProfilingAddInLoadedEvent : PubSubEvent<AddInLoadedEventArgs>
    {
    }
}
