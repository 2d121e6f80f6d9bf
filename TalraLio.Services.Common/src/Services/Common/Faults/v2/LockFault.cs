/*
 * Version-2 lock fault that defaults to the task-locked code but accepts any error code, and
 * carries the version-2 task model instead of a user.
 */
using System.Runtime.Serialization;
using TalraLio.Core;
using TalraLio.Services.Common.Model.v2;

namespace TalraLio.Services.Common.Faults.v2
{
    [DataContract]
    public class LockFault : ServiceFault
    {
        public LockFault() : this(TalraLio.Core.ErrorCode.TaskLocked) { }

        public LockFault(ErrorCode errorCode) : base((int)errorCode) { }

        [DataMember]
        public Task Task { get; set; }
    }
}
