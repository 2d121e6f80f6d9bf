// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the source of the bearer token sent with "Authorization: Bearer" requests.
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Rest.Client.Common
{
    public interface IAccessTokenProvider
    {
        /// <summary>The current access token, or null when there is none.</summary>
        Task<string> GetAsync(CancellationToken cancellationToken = default);
    }
}
