using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class holds the general information about the workflow escilation
    /// </summary>
    [DataContract]
    public class WorkflowEscalation
    {
        ///<summary>
        ///The departmental workflow the scheduled dictation is being escilated from .
        ///</summary>
        [DataMember]
        public Guid WorkflowFrom;
        ///<summary>
        ///The departmental workflow the scheduled dictation is being escilated to.
        ///</summary>
        [DataMember]
        public Guid WorkflowTo;
        /// <summary>
        /// The time to perform the escilation.
        /// </summary>
        [DataMember]
        public DateTime EscalationTime;
        /// <summary>
        /// Whether the dictation should be escilated on the weekends.
        /// </summary>
        [DataMember]
        public bool EscalateOnWeekends;
    }
}
