using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// The form ref model class
    /// </summary>
    [KnownType(typeof(ExternalFormRef))] 
    [DataContract]
    public class FormRef
    {
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the instance Id
        /// </summary>
        [DataMember]
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the service provider Id
        /// </summary>
        [DataMember]
        public string ServiceProviderId { get; set; }

        /// <summary>
        /// Gets or sets the lock
        /// </summary>
        [DataMember]
        public FormLock Lock { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form is read only.
        /// </summary>
        [DataMember]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the external form Id
        /// </summary>
        [DataMember]
        public Guid? ExternalFormId { get; set; }

        /// <summary>
        /// Declared but not marked as a data member, and the class does not implement
        /// IExtensibleDataObject. The serializer never fills it, so it stays null.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
