/*
 * Split processing states numbered 1 to 6, serialized by member name; the default value 0 matches
 * none of them.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public enum SplitStatus
    {
        [EnumMember]
        Pending = 1,

        [EnumMember]
        InProgress = 2,

        [EnumMember]
        Completed = 3,

        [EnumMember]
        Failed = 4,

        [EnumMember]
        Cancelled = 5,

        [EnumMember]
        Invalid = 6
    }
}
