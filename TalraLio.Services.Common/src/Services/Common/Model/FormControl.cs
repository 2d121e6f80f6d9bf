using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a Form Control.
    /// </summary>
    [DataContract]
    public class FormControl : IModel, IExtensibleDataObject
    {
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
        public Guid ContainerId { get; set; }

        /// <summary>
        /// Gets or sets the filter control id.
        /// </summary>
        /// <value>
        /// The filter control identifier.
        /// </value>
        [DataMember]
        public Guid? FilterControlId { get; set; }

        /// <summary>
        /// Gets or sets the source identifier.
        /// </summary>
        /// <value>
        /// The source identifier.
        /// </value>
        [DataMember]
        public Guid? SourceId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the type (from FormControlType).
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets value of control
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FormControl"/> is required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if required; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FormControl"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Visible { get; set; }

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
        /// Gets or sets the space.
        /// </summary>
        /// <value>
        /// The space.
        /// </value>
        [DataMember]
        public short Space { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        [DataMember]
        public short Size { get; set; }

        /// <summary>
        /// Gets or sets the custom control identifier.
        /// </summary>
        /// <value>
        /// The custom control identifier.
        /// </value>
        [DataMember]
        public Guid? CustomControlId { get; set; }

        /// <summary>
        /// Gets or sets the name of the custom attribute.
        /// </summary>
        /// <value>
        /// The name of the custom attribute.
        /// </value>
        [DataMember]
        public string CustomAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        [DataMember]
        public List<FormControlProperty> Properties { get; set; }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        [DataMember]
        public List<FormControlOption> Options { get; set; }

        /// <summary>
        /// Gets or sets the custom control properties.
        /// </summary>
        /// <value>
        /// The custom control properties.
        /// </value>
        [DataMember]
        public FormCustomControlProperties CustomControlProperties { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the data values.
        /// </summary>
        /// <value>
        /// The data values.
        /// </value>
        [DataMember]
        public List<DataValue> DataValues { get; set; }
    }
}
