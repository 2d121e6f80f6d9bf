/*
 * Reference to an office by id and name; its members carry DataMember attributes, and
 * ExtensionData holds unknown members.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    public class OfficeRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
