/*
 * Data contract reporting an import's numeric status, a message and its last update time.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class ImportStatus
    {
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public DateTimeOffset LastUpdated { get; set; }
    }
}
