/*
 * Search condition extended with an optional DateTimeOffset, which stays null when no date
 * applies.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class DeptSearchCondition : SearchCondition 
    {
        [DataMember]
        public DateTimeOffset? Date { get; set; }
    }
}
