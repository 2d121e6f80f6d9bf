using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
    /// <summary>
    /// Defines the interface for the auto discovery service provider.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IAutoDiscoverService
    {
        /// <summary>
        /// Gets the gateway settings.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GatewaySettings GetGatewaySettings();
    }
}
