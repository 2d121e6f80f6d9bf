using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>
    /// Provides information about a property for a container.
    /// </summary>
    public class ControlContainerProperty
    {
        /// <summary>
        /// Identifier of the field setting.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Unique identifier of the container (Page/Group/TabGroup)
        /// </summary>
        public Guid ContainerId { get; set; }

        /// <summary>
        /// Value of the property, type specific
        /// </summary>
        public string Value { get; set; }
    }
}
