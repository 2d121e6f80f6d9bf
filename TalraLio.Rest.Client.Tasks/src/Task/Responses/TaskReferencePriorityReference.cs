using System;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// A lighter form of the priority, carrying the display colour as well. TextColour may be null.
    /// </summary>
    public class TaskReferencePriorityReference
    {
        /// <summary>
        /// Identifier of the priority.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name of the priority.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Integer value of the priority which is used for sorting.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Red, green and blue parts of the priority's display colour.
        /// </summary>
        public Colour TextColour { get; set; }

    }
}
