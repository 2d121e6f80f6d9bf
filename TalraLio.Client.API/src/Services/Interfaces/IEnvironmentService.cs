using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Org.Models;

namespace TalraLio.Client.API.Services.Interfaces
{
	/// <summary>
	/// Queries the environment's service registry and its version support.
	/// </summary>
	public interface IEnvironmentService : IClientService
	{
		/// <summary>
		/// Gets endpoints for all registered services in the environment
		/// This can be used to establish if the end users client app is
		/// hosted in a "cloud" enviroment or "on premise"
		/// </summary>
		/// <returns>Dictionary of endpoints keyed on ServiceAlias</returns>
		Task<Dictionary<string, ServiceEndpoint>> GetEnvironmentServices();

		/// <summary>
		/// Obtains the service endpoint given the service's alias.
		/// </summary>
		Task<ServiceEndpoint> GetEndpointAsync(string serviceId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Obtains the service endpoint for the locator service which allows for retrieval of other services
		/// </summary>
		Task<ServiceEndpoint> GetIdentityProviderAsync(CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Verifies that the connected environment supports the relevant channel and semantic version.
		/// </summary>
		/// <param name="channel">The version channel e.g. "principal"</param>
		/// <param name="semVer">The semantic version e.g. "25.11.0+principal.all.windows.online.a6a080f8"</param>
		/// <returns>false if the environment does not support it</returns>
		Task<bool> VerifyVersionCompatibilityAsync(string channel, string semVer, CancellationToken cancellationToken = default);

	}
}
