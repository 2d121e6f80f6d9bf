/*
 * Action on a deadline state. SourceId and TargetId are plain ints rather than object references,
 * and RequiredRight is an optional Guid. AssociatedReasons starts as an empty list in the
 * constructor. Because ChangeReason uses IsReference, one reason shared by several actions is
 * serialized once and then referenced.
 */
namespace TalraLio.Services.Common.Model.Deadline
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class StateAction
    {
        public StateAction()
        {
            AssociatedReasons = new List<ChangeReason>();
        }
        [DataMember]
        public int Id
        {
            get;
            set;
        }

        [DataMember]
        public int Options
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
        public int SourceId
        {
            get;
            set;
        }

        [DataMember]
        public int TargetId
        {
            get;
            set;
        }

        [DataMember]
        public Guid? RequiredRight
        {
            get;
            set;
        }

        [DataMember]
        public List<ChangeReason> AssociatedReasons
        {
            get;
            set;
        }
    }
}
