using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskClosedEventArgs : TelemetryTaskEventArgs
    {
        /// <summary>
        /// By default the changes are saved and there is no task; the task and properties go to the
        /// base args.
        /// </summary>
        public TelemetryTaskClosedEventArgs(bool saveChanges = true, Task task = null, IDictionary<string, string> properties = null) : base(task, properties)
        {
            SaveChanges = saveChanges;
        }

        /// <summary>
        /// Gets a value indicating whether the changes to the task should be saved
        /// </summary>
        /// <value> Boolean value indicating whether the changes to the task should be saved. </value>
        public bool SaveChanges { get; private set; }
    }

    [ExcludeFromCodeCoverage]
    public class TelemetryTaskClosedEvent : PubSubEvent<TelemetryTaskClosedEventArgs> { }
}
