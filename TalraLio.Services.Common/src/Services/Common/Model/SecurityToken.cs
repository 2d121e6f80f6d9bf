/*
 * Data contract for a token record: its id, encrypted token bytes, expiry time, revoked flag,
 * owner and endpoint id, with extension data kept for round-tripping.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class SecurityToken : IExtensibleDataObject
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public byte[] EncToken { get; set; }

        [DataMember]
        public DateTime ExpiryTime { get; set; }

        /// <summary>
        /// A public field rather than a property, but still serialised, because DataMember applies
        /// to fields too.
        /// </summary>
        [DataMember]
        public bool Revoked;

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public string EndpointId { get; set; }

        #region Implementation of IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
