using System;

namespace TalraLio.Rest.Client.Tasks.Models
{
    /// <summary>
    /// Reference details of an entity
    /// </summary>
    public class ReferenceIdentifier
    {
        /// <summary>
        /// Id of the entity being referenced
        /// </summary>
        public Guid Id { get; set; }
    }
}
