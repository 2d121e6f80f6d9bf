/*
 * Data contract for one span of a user's working time, stored as start and end offsets. The
 * Absence flag marks spans recorded as absence rather than work, and the numeric id identifies the
 * record.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class UserWorkHours : IExtensibleDataObject
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        [DataMember]
        public bool Absence { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
