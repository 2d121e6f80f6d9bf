/*
 * Declares an async HTTP PUT of content to a URI, with optional extra headers given as name-value
 * pairs and defaulting to null.
 */
namespace TalraLio.Client.API.Wrappers
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    public interface IHttpClientWrapper
    {
        Task<HttpResponseMessage> Put(string requestedUri, HttpContent content, Dictionary<string, string> headers = null);
    }
}
