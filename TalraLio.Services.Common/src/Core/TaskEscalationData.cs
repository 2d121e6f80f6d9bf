using System;
using System.Linq;
using System.Runtime.Serialization;
using TalraLio.NetCommon;

namespace TalraLio.Core
{
    /// <summary>
    /// This class holds the general information about the task escilation info.
    /// </summary>
    [DataContract]
    public class TaskEscalationData
    {
        ///<summary>
        ///The Guid of the screated task.
        ///</summary>
        [DataMember]
        public Guid taskGuid;
        
        ///<summary>
        ///The departmental workflow the scheduled task is being escilated from .
        ///</summary>
        [DataMember]
        public Guid workflowFrom;
        ///<summary>
        ///The departmental workflow the scheduled task is being escilated to.
        ///</summary>
        [DataMember]
        public Guid workflowTo;
        /// <summary>
        /// The time to perform the escilation.
        /// </summary>
        [DataMember]
        public DateTime escalationTime;
        /// <summary>
        /// The time to schedled for the task to be escilated.
        /// </summary>
        [DataMember]
        public DateTime sendDateTimeUTC;
        /// <summary>
        /// Whether the task  should be escilated on the weekends.
        /// </summary>
        [DataMember]
        public bool escalateOnWeekends;
        /// <summary>
        /// UTC time zone offset
        /// </summary>
        [DataMember]
        public int timezoneOffset;
        /// <summary>
        /// User GUID
        /// </summary>
        [DataMember]
        public Guid authorGuid;
        /// <summary>
        /// Escilatation Interval
        /// </summary>
        [DataMember]
        public EscalateIndicator escalateIndicator;
        /// <summary>
        /// Minues to give warning on computation of escilation
        /// </summary>
        [DataMember]
        public short minutesWarning;
        /// <summary>
        /// notify author when task escilates
        /// </summary>
        [DataMember]
        public bool notifyHasEscalated;
    }
}
