/*
 * Names a stretch of audio to split out of a task's session by its task and session ids, a
 * starting position and a length.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class AudioSplitInfo
    {
        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int StartingPosition { get; set; }

        [DataMember]
        public int Length { get; set; }
    }
}
