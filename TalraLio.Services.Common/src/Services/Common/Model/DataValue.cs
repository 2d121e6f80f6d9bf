/*
 * Holds one string value from a source, with an id and id type, the ids of its group and source,
 * and an Order number for placing it among its group. Keeps unknown members for round trips.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class DataValue: IExtensibleDataObject
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public int IdType { get; set; }

        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Order { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
