using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// The split runs as a background operation. Poll its status using this id.
    /// </summary>
    public class TaskSplitResponse
    {
        /// <summary>
        /// The identifier of the operation, can be queried using /operation/{id} endpoint.
        /// </summary>
        public Guid OperationId { get; set; }
    }
}
