/*
 * Holds per-contract client settings read by the service factory and resolver, plus the names of
 * configuration keys.
 */
using TalraLio.Services.Common.ServiceModel;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory
{
    public class ServiceSettings
    {
        public bool UseConfigurationFile { get; set; }

        public ConnectionPoolSettings ConnectionPoolSettings { get; set; }

        /// <summary>
        /// Defaults to true, so a new instance asks for channel-factory caching unless it is turned
        /// off.
        /// </summary>
        public bool CacheChannelFactory { get; set; } = true;

        public EndpointAddress EndpointAddress { get; set; }

        /// <summary>
        /// When set, ServiceResolver.GetBinding returns this instead of building the registered
        /// binding.
        /// </summary>
        public Binding Binding { get; set; }

        /// <summary>
        /// Read by ServiceFactory.GetChannelFactory and passed to the channel-factory provider.
        /// </summary>
        public bool UseIdentityConfiguration { get; set; }
    }

    /// <summary>
    /// Holds only key names, not values.
    /// </summary>
    public static class ConfigSettings
    {
        public static readonly string StsAddress = "StsAddress";
        public static readonly string BrokerAddress = "BrokerAddress";
        public static readonly string ServicesAddress = "ServicesAddress";
        public static readonly string FileServiceBrokerAddress = "FileServiceBrokerAddress";
        public static readonly string ServerAddress = "ServerAddress";
        public static readonly string AuthenticationUrl = "AuthenticationUrl";
        public static readonly string PerformRevocationCheck = "PerformRevocationCheck";
        public static readonly string UseChainTrust = "UseChainTrust";
        public static readonly string UseOpenIdConnect = "UseOpenIdConnect";
        public static readonly string ConnectionBufferSize = "ConnectionBufferSize";
    }
}
