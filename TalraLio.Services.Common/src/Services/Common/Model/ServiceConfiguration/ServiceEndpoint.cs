/*
 * Endpoint made of a required base address string and a public flag. The flag reads false when the
 * payload leaves it out.
 */
namespace TalraLio.Services.Common.Model.ServiceConfiguration
{
    /// <summary>
    /// Client side service endpoint specification.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ServiceEndpoint
    {
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public string BaseAddress { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsPublic { get; set; }
    }
}
