// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the factories through which the client API obtains a REST client for one API contract.
using TalraLio.Rest.Client.Common.Contracts;

namespace TalraLio.Rest.Client.Common
{
    /// <summary>Creates a client for the API contract <typeparamref name="T"/>.</summary>
    public interface IApiClientFactory<out T> where T : IApiContract
    {
        T Create();
    }

    /// <summary>Creates clients for any API contract, without an access token (for the open endpoints).</summary>
    public interface IBasicApiClientFactory
    {
        T Create<T>() where T : IApiContract;
    }
}
