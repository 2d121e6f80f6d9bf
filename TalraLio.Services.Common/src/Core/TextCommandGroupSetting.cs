/*
 * Data contract of public fields: a text command group's id, display name and enabled flag.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class TextCommandGroupSetting
    {
        [DataMember]
        public Guid id;
        [DataMember]
        public string displayName;
        [DataMember]
        public bool enabled;
    }
}
