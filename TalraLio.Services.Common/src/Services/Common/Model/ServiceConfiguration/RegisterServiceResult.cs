/*
 * Pairs a service id with a ServiceSettings object. Neither member is required, so after
 * deserialization they may be Guid.Empty or null.
 */
namespace TalraLio.Services.Common.Model.ServiceConfiguration
{
    using System;

    [System.Runtime.Serialization.DataContract]
    public class RegisterServiceResult
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ServiceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ServiceSettings ServiceSettings { get; set; }
    }
}
