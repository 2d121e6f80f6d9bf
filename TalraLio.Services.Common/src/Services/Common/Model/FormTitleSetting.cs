using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a FormTitleSetting.
    /// </summary>
    public class FormTitleSetting : IModel, IExtensibleDataObject
    {
        ///<summary>
        ///Gets or sets the identifier.
        ///</summary>
        ///<value>
        ///The identifier.
        ///</value>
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
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        /// <value>
        /// The prefix.
        /// </value>
        [DataMember]
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the custom attribute.
        /// </summary>
        /// <value>
        /// The custom attribute.
        /// </value>
        [DataMember]
        public string CustomAttribute { get; set; }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>
        /// The suffix.
        /// </value>
        [DataMember]
        public string Suffix { get; set; }

        /// <summary>
        /// The class has no DataContract attribute, so the DataMember attributes above are ignored.
        /// The serializer instead writes all public properties under default names. Adding
        /// DataContract later would change the wire shape.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
