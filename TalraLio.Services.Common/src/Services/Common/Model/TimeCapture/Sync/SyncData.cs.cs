/*
 * One sync payload, with a Source Guid of the kind SyncSource defines, a Data string and an
 * integer DataType code.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class SyncData
    {
        [DataMember]
        public Guid Source { get; set; }
        [DataMember]
        public String Data { get; set; }
        [DataMember]
        public Int32 DataType { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
