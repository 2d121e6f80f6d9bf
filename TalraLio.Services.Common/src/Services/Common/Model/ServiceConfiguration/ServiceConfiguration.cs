/*
 * Base service configuration with a service id and an integer service type. KnownType lets
 * DiscoverableServiceConfiguration and FileServiceConfiguration pass through members typed as this
 * base.
 */
namespace TalraLio.Services.Common.Model.ServiceConfiguration
{
    using System;

    /// <summary>
    /// General service endpoint configuration data.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(DiscoverableServiceConfiguration))]
    [System.Runtime.Serialization.KnownType(typeof(FileServiceConfiguration))]
    [System.Runtime.Serialization.DataContract]
    public class ServiceConfiguration
    {
        /// <summary>
        /// IsRequired on both members makes the serializer throw when a payload omits either one,
        /// rather than defaulting to Guid.Empty or 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired=true)]
        public Guid ServiceId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public int ServiceType
        {
            get;
            set;
        }
    }
}
