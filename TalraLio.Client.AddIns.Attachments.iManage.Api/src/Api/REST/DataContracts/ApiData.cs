/*
 * JSON contract for the API root reply; ApiCommunicator reads only User.CustomerId from it to
 * build document URIs, and the DataMember names map snake_case keys onto the properties.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    internal sealed class ApiData
    {
        [DataMember(Name = "auth_status")]
        public string AuthStatus { get; set; }

        [DataMember(Name = "dms_version")]
        public string DmsVersion { get; set; }

        [DataMember(Name = "user")]
        public User User { get; set; }

        [DataMember(Name = "versions")]
        public ImanageVersion[] Versions { get; set; }

        [DataMember(Name = "work")]
        public WorkDetails WorkDetails { get; set; }
    }
}
