/*
 * Data contract of public fields for a task sent out to an agency, with the agency, state and
 * service held as plain int codes.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class OutsourceTaskData
    {
        [DataMember]
        public Guid TaskGuid;
        [DataMember]
        public int Agency;
        [DataMember]
        public Guid AuthorGuid;
        [DataMember]
        public string TaskId;
        [DataMember]
        public int OutsourceTaskState;
        [DataMember]
        public int ServiceId;
        [DataMember]
        public string LocalId;
    }
}
