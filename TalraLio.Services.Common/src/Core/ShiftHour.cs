using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// One shift period for a day of the week, with start and end as offsets from midnight.
    /// </summary>
    [DataContract]
    public class ShiftHour : IExtensibleDataObject
    {
        /// <summary>
        /// The id of the object
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// The day of the week
        /// </summary>
        [DataMember]
        public DayOfWeek DayOfTheWeek { get; set; }

        /// <summary>
        /// The Id of the shift group the <see cref="ShiftHour"/> belongs to
        /// </summary>
        [DataMember]
        public Guid ShiftGroupId { get; set; }

        /// <summary>
        /// The start time within the time period of the day that the shift starts at 
        /// </summary>
        [DataMember]
        public TimeSpan StartTime { get; set; }

        /// <summary>
        /// The end time within the time period of the day that the shift ends at 
        /// </summary>
        [DataMember]
        public TimeSpan EndTime { get; set; }

        /// <summary>
        /// Deleted is a flag, so a deleted entry is still sent and readers must filter it out.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Row version bytes, sent back on update so concurrent changes can be detected.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
