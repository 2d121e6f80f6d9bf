using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a FormPage.
    /// </summary>
    [DataContract]
    public class FormPage : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormPage" /> class.
        /// </summary>
        public FormPage()
        {
            // A new page starts with an empty section list. A deserialized page skips this line,
            // so Sections may arrive null.
            this.Sections = new List<FormSection>();
        }

        /// Gets or sets the page identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the instance identifier.
        /// </summary>
        /// <value>
        /// The instance identifier.
        /// </value>
        [DataMember]
        public Guid InstanceId { get; set; }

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
        /// Gets the sections.
        /// </summary>
        /// <value>
        /// The sections.
        /// </value>
        [DataMember]
        public List<FormSection> Sections { get; set; }

        /// <summary>
        /// Keeps unknown members from newer peers so they survive being sent back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
