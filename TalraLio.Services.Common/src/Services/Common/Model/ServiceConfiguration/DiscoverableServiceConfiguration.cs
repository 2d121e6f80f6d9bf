namespace TalraLio.Services.Common.Model.ServiceConfiguration
{
    /// <summary>
    /// Service configuration for discoverable services i.e. a service is only able to be contacted in the presence of
    /// a service endpoint configuration. Public endpoints will be characterised in meta data.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class DiscoverableServiceConfiguration : ServiceConfiguration
    {
        /// <summary>
        /// IsRequired means a message missing Endpoints fails to deserialize. Null and empty values
        /// are not blocked here.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired=true)]
        public System.Collections.Generic.IEnumerable<ServiceEndpoint> Endpoints
        {
            get;
            set;
        }   
    }
}
