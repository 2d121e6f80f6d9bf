using System.ServiceModel;

namespace TalraLio.Services.Common.Configuration.Factories
{
    /// <summary>
    /// A factory interface to create an endpoint address to initialise interface service proxies.   
    /// </summary>
    public interface IEndpointAddressFactory
    {
        /// <summary>
        /// Creates an endpoint address to configure the channel factory with.
        /// </summary>
        /// <typeparam name="T">A contract type.</typeparam>
        EndpointAddress Create<T>() where T : class;

        /// <summary>
        /// Creates an endpoint address of type <see cref="EndpointAddress"/> to configure the channel factory with.
        /// </summary>
        /// <returns>An initialised <see cref="EndpointAddress"/></returns>
        /// <remarks>Added as part of endpont issuer support</remarks>
        EndpointAddress CreateIssuerAddress();
    }
}
