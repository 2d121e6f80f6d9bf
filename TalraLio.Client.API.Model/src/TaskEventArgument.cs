using TalraLio.Core;
using System;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Common Argument which identifies the type of the task for various other event arguments
    /// </summary>
    public class TaskEventArgument
    {
        /// <summary>
        /// The task this event concerns, together with its title for display.
        /// </summary>
        public Guid TaskId { get; set; }
        public string TaskTitle { get; set; }

        /// <summary>
        /// This is <see cref="TalraLio.NetCommon.StatusIds"/>
        /// </summary>
        public Guid State { get; set; }
    }
}
