using System;
using System.ComponentModel;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Defines only the args; subscribers should set CancelArgs.Cancel to stop shutdown. Both
    /// delegates are optional and may be null.
    /// </summary>
    public class BeginShutdownEventArgs
    {
        /// <summary>
        /// CancelEventArgs in case the action needs to be cancelled
        /// </summary>
        public CancelEventArgs CancelArgs { get; set; }

        /// <summary>
        /// Optional action to perform before the shutdown
        /// </summary>
        public Action<CancelEventArgs> PrepareShutdown { get; set; }

        /// <summary>
        /// Optional callback to perform after the shutdown
        /// </summary>
        public Action Callback { get; set; }
    }
}
