/*
 * Extends Shift with a flag that tells whether the user's shift is inherited from the department.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UserShift : Shift
    {
        [DataMember]
        public bool IsInheritedFromDepartment { get; set; }
    }
}
