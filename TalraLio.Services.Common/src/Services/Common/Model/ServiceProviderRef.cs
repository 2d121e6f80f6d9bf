/*
 * Lightweight reference to a service provider, carrying only its id, name and principal, with
 * extension data kept for round-tripping.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ServiceProviderRef : IExtensibleDataObject
    {
        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Principal { get; set; }
    }
}
