/*
 * Data contract carrying a gateway's server address, port and HTTPS setting, all serialised as
 * strings.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class GatewaySettings
    {
        [DataMember]
        public string ServerAddress { get; set; }

        [DataMember]
        public string Port { get; set; }

        [DataMember]
        public string Https { get; set; }
    }

}
