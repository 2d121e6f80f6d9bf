/*
 * Contract for the data part of the /work/api reply; IsAuthTokenValid compares Status, read from
 * auth_status, with "authenticated".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    internal sealed class AuthStatus
    {
        [DataMember(Name = "auth_status")]
        public string Status { get; set; }

        [DataMember(Name = "capabilities")]
        public string[] Capabilities { get; set; }

        [DataMember(Name = "versions")]
        public Version[] Versions { get; set; }
    }
}
