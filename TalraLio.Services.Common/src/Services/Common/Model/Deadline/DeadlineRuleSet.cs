/*
 * Versioned deadline rule set with an id, version, order, default flag and text identifier,
 * holding its DeadlineState list. Each state in turn holds StateActions, and each action holds
 * ChangeReasons.
 */
namespace TalraLio.Services.Common.Model.Deadline
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeadlineRuleSet
    {
        /// <summary>
        /// Creates an empty States list for new instances. DataContractSerializer skips
        /// constructors when reading, so a payload that omits States leaves the property null.
        /// </summary>
        public DeadlineRuleSet()
        {
            States = new List<DeadlineState>();
        }
        [DataMember]
        public int Id
        {
            get;
            set;
        }

        [DataMember]
        public int Version
        {
            get;
            set;
        }

        [DataMember]
        public int Order
        {
            get;
            set;
        }

        [DataMember]
        public bool IsDefault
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
        public List<DeadlineState> States
        {
            get;
            set;
        }
    }
}
