/*
 * Describes a data source by id, a numeric type and a details string, and keeps unknown members
 * for round trips.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class DataSource : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string Details { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
