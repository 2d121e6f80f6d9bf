/*
 * Flag set for workflow step options, serialized by member name; DeadlineDelivery is bit 0.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract, Flags]
    public enum StepOptions : int
    {
        [EnumMember] DeadlineDelivery = 0x0001
    }
}
