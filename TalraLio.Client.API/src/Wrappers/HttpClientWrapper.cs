/*
 * Sends PUT requests through one HttpClient created per wrapper, copying any supplied headers onto
 * the request and cancelling the send when it runs past a fixed timeout.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Wrappers
{
    [ExcludeFromCodeCoverage]
    public class HttpClientWrapper : IHttpClientWrapper
    {
        /// <summary>
        /// Ten seconds per request, enforced by the cancellation token below rather than by
        /// HttpClient.Timeout.
        /// </summary>
        private readonly int _requestTimeoutInSeconds = 10;
        private readonly HttpClient _client;

        public HttpClientWrapper()
        {
            _client = new HttpClient();
        }
       
        public async Task<HttpResponseMessage> Put(string requestedUri, HttpContent content, Dictionary<string, string> headers = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, requestedUri) { Content = content };
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            // If the timeout fires first, SendAsync ends with a cancellation exception instead of
            // a response.
            using (CancellationTokenSource tokenSource = new CancellationTokenSource(System.TimeSpan.FromSeconds(_requestTimeoutInSeconds)))
            {
                return await _client.SendAsync(request, tokenSource.Token);
            }
        }
    }
}
