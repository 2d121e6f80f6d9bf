using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a FormSection.
    /// </summary>
    [DataContract]
    public class FormSection : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormSection" /> class.
        /// </summary>
        public FormSection()
        {
            // Deserialization bypasses this constructor, so ControlContainers can be null on a
            // received section even though new instances always have a list.
            this.ControlContainers = new List<FormControlContainer>();
        }

        /// Gets or sets the form identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the page identifier.
        /// </summary>
        /// <value>
        /// The page identifier.
        /// </value>
        [DataMember]
        public Guid PageId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [DataMember]
        public short Version { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// <c>true</c> if deleted; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        /// <value>
        /// The number of columns.
        /// </value>
        [DataMember]
        public short NumberOfColumns { get; set; }

        /// <summary>
        /// Gets or sets the condition required to make the section visible.
        /// </summary>
        /// <value>
        /// The visibility condition.
        /// </value>
        [DataMember]
        public FormFieldCondition VisibilityCondition { get; set; }

        /// <summary>
        /// Gets the control containers.
        /// </summary>
        /// <value>
        /// The control containers.
        /// </value>
        [DataMember]
        public List<FormControlContainer> ControlContainers { get; set; }

        /// <summary>
        /// Preserves members added by newer contract versions across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
