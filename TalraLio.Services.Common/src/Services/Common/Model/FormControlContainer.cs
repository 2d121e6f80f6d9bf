using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a Form Control Container.
    /// </summary>
    [DataContract]
    public class FormControlContainer : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormControlContainer" /> class.
        /// </summary>
        public FormControlContainer()
        {
            // The serializer does not run constructors. A deserialized container whose sender sent
            // null Controls or Properties keeps them null, so check before iterating.
            this.Controls = new List<FormControl>();
            // Callers can add to these lists right after new without a null check.
            this.Properties = new List<ControlContainerProperty>();
        }

        ///  <summary>
        /// Gets or sets the form identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the section identifier.
        /// </summary>
        /// <value>
        /// The section identifier.
        /// </value>
        [DataMember]
        public Guid SectionId { get; set; }

        /// <summary>
        /// Gets or sets the type (from FormControlContainerType).
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <value>
        /// The controls.
        /// </value>
        [DataMember]
        public List<FormControl> Controls { get; set; }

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
        /// Properties has no doc comment. It is a data member like the others, so renaming or
        /// retyping it changes the wire contract.
        /// </summary>
        [DataMember]
        public List<ControlContainerProperty> Properties { get; set; }

        /// <summary>
        /// Keeps members unknown to this version so a pass-through client does not drop them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
