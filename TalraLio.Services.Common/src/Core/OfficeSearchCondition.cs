/*
 * Search condition that adds nothing to the paging and term members it inherits.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class OfficeSearchCondition : SearchCondition
    {
    }
}
