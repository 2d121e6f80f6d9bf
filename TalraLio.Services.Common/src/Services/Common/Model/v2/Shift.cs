/*
 * Describes a named shift whose hours are grouped by weekday. ShiftHours holds one list of
 * ShiftHour entries for each day present as a key.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using TalraLio.Core;

    [DataContract]
    public class Shift : IModel
    {
        #region Constructor
        public Shift()
        {
            // Starts with no days, and a weekday missing from the dictionary has no hours.
            // Deserialization by DataContractSerializer skips this constructor, so the dictionary
            // itself may be null.
            this.ShiftHours = new Dictionary<DayOfWeek, List<ShiftHour>>();
        }
        #endregion

        #region Properties
        [DataMember]
        public Guid Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public Dictionary<DayOfWeek, List<ShiftHour>> ShiftHours { get; set; }

        [DataMember]
        public bool IsPublic { get; set; }
        #endregion

        #region Interface implementation
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
