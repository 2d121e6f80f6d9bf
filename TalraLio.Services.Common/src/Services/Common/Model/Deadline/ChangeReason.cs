/*
 * Reason that can be cited for a deadline change: an id, a text identifier and a flag for whether
 * a comment is required. IsReference keeps a shared instance as one serialized object.
 */
namespace TalraLio.Services.Common.Model.Deadline
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class ChangeReason
    {
        [DataMember]
        public int Id
        {
            get;
            set;
        }

        [DataMember]
        public Guid TextIdentifier
        {
            get;
            set;
        }

        [DataMember]
        public bool RequiresComment
        {
            get;
            set;
        }
    }
}
