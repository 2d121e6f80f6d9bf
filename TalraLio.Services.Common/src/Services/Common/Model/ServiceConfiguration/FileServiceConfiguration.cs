/*
 * Discoverable service configuration that also needs a set of location GUIDs. IsRequired makes
 * deserialization fail when Locations is missing from the payload.
 */
namespace TalraLio.Services.Common.Model.ServiceConfiguration
{
    using System;
    using System.Collections.Generic;
    using Services.Common.Model.ServiceConfiguration;

    [System.Runtime.Serialization.DataContract]
    public class FileServiceConfiguration : DiscoverableServiceConfiguration
    {
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public IEnumerable<Guid> Locations { get; set; }
    }
}
