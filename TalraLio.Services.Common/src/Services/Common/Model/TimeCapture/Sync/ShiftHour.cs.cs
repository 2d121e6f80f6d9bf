/*
 * Sync form of one weekday slot that belongs to a shift group.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class ShiftHour: IExtensibleDataObject
    {
        [DataMember]
        public Int64 Id { get; set; }

        /// <summary>
        /// DayOfTheWeek is a Byte, and this class does not fix its numbering.
        /// </summary>
        [DataMember]
        public Byte DayOfTheWeek { get; set; }

        /// <summary>
        /// StartTime and EndTime are TimeSpan values with no date or zone attached.
        /// </summary>
        [DataMember]
        public TimeSpan StartTime { get; set; }

        [DataMember]
        public TimeSpan EndTime { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }

        [DataMember] 
        public Guid ShiftGroupId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
