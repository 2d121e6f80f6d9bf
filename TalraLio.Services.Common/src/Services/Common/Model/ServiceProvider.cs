/*
 * Data contract describing a service provider: an id, an optional company id, a name, an
 * authentication type, a principal and credential pair, a provider id, token-service and broker
 * URLs, and a file location.
 */
using System;
using System.Runtime.Serialization;
using TalraLio.Core;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ServiceProvider : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public AuthenticationType AuthenticationType { get; set; }

        [DataMember]
        public string Principal { get; set; }

        [DataMember]
        public string Credential { get; set; }

        [DataMember]
        public string ServiceProviderId { get; set; }

        [DataMember]
        public string StsUrl { get; set; }

        [DataMember]
        public string BrokerUrl { get; set; }

        [DataMember]
        public string FileLocation { get; set; }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Holds members received from a newer contract version, so they are sent back unchanged
        /// when the object is serialised again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
