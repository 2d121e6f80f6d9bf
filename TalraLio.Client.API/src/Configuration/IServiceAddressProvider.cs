using System;

namespace TalraLio.Client.API.Configuration
{
    /// <summary>
    /// Supplies the base address of the API gateway.
    /// </summary>
    public interface IServiceAddressProvider
    {
        /// <summary>
        /// The api gateway address
        /// </summary>
        Uri ApiGatewayBaseAddress { get; }
    }
}
