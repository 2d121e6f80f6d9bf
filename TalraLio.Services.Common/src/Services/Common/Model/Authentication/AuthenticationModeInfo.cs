/*
 * Pairs a ProviderKind with its list of AuthenticationSettings for serialization; the list may be
 * null.
 */
using TalraLio.NetCommon;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class AuthenticationModeInfo
    {
        [DataMember]
        public ProviderKind ProviderKind { get; set; }

        [DataMember]
        public List<AuthenticationSettings> AuthenticationSettings { get; set; }
    }
}
