// Stand-in for TalraLio.Rest.Client.ServiceRegistry (the maker's service registry REST client, not served by any
// registry): the compatibility check of a client's manifest.
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.ServiceRegistry.Models;

namespace TalraLio.Rest.Client.ServiceRegistry
{
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IServiceRegistryServiceV1 : IApiContract
    {
        /// <summary>
        /// Ask whether the named client's manifest (the services and specifications it demands) is served:
        /// 304 when it is, 400 when it is not.
        /// </summary>
        [Post("/v1/services/{name}/compatibility")]
        Task<IApiResponse> VerifyCompatibility(string name, [Body] Service manifest, CancellationToken cancellationToken = default);
    }
}
