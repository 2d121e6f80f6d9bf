using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Task Errors which are raised by the web-server with <see cref="ITalraLioEventRelay{T}"/> via signal-r through <see cref="ITalraLioResponse{Exception}"/> 
    /// </summary>
    public class TaskErrorEventArgument : TaskEventArgument
    {
        /// <summary>
        /// Adds the server's error code to the shared task id, title and state.
        /// </summary>
        public TalraLio.Core.ErrorCode ErrorCode { get; set; }
    }
}
