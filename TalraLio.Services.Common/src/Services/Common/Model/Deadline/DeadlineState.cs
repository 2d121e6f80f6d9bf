/*
 * One deadline state with an id, text identifier, integer Options, an Initial flag and an optional
 * short text id, holding the actions available from it. The constructor creates an empty Actions
 * list, but deserialization does not run it, so a missing Actions member reads as null.
 */
namespace TalraLio.Services.Common.Model.Deadline
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeadlineState
    {
        public DeadlineState()
        {
            Actions = new List<StateAction>();
        }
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
        public int Options
        {
            get;
            set;
        }

        [DataMember]
        public bool Initial
        {
            get;
            set;
        }

        [DataMember]
        public Guid? ShortTextId
        {
            get;
            set;
        }

        [DataMember]
        public List<StateAction> Actions
        {
            get;
            set;
        }
    }
}
