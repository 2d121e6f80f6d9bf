namespace TalraLio.Module.Tasks.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A representation of a log message to be stored in the Now: Client/Admin log table.
    /// </summary>
    public class LogItem
    {
        /// <summary>
        /// Gets or sets the log level.
        /// </summary>
        public LogLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        public IDictionary<string, object> ExtendedProperties { get; set; }
    }
}
