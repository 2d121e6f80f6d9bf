/*
 * A Guid and a DateTime. The field names are the serialized element names.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
    [DataContract]
    public class AttachmentData
    {
        [DataMember]
        public DateTime ModifiedDate;

        [DataMember]
        public Guid Guid;
    }
}
