/*
 * Marked both Serializable and DataContract: only the DataMember fields go through data contract
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [Serializable]
    [DataContract]
    public class TranscriptionSettings
    {
        [DataMember]
        public TaskPrioritisation taskPrioritisation;
        [DataMember]
        public SentenceSpacing Spacing;
    }
}
