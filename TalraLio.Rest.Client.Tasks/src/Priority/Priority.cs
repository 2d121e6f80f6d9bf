using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.Tasks.Models.Priority
{
    /// <summary>
    /// Class that holds the priority entity.
    /// </summary>
    public class Priority
    {
        /// <summary>
        /// Identifier of the priority.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the priority.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the priority.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Colour value associated with priority's visualization.
        /// Will return null if not specified.
        /// </summary>
        public TextColour TextColour { get; set; }

        /// <summary>
        /// Flag for a default priority option.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// The type of escalation action for the priority.
        /// </summary>
        public EscalateType EscalateType { get; set; }

        /// <summary>
        /// The date/time the portal should run the escalation action.
        /// </summary>
        public DateTimeOffset? EscalateTime { get; set; }

        /// <summary>
        /// The uppermost sorting value.
        /// </summary>
        public int Order { get; set; }
    }
}
