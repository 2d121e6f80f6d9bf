/*
 * Header payload that identifies the calling client by application number, version string and
 * session id. It builds on the CustomHeader base contract.
 */
using System;

namespace TalraLio.Services.Common.Model.Headers
{
    using System.Runtime.Serialization;
    using System.ServiceModel.Channels;
    using System.ServiceModel;

    [DataContract]
    public class ClientDetails : CustomHeader
    {
        [DataMember]
        public int Application { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
    }
}
