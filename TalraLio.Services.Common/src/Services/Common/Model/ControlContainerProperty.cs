/*
 * Holds one string property value for the control container identified by ContainerId, and keeps
 * unknown members for round trips.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ControlContainerProperty : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ContainerId { get; set; }

        [DataMember]
        public string Value { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
