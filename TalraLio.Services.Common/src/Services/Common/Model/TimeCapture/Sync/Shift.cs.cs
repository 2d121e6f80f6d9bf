/*
 * Sync form of a shift that carries only a Guid Id and a Name, with unknown members kept in
 * ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class Shift : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
