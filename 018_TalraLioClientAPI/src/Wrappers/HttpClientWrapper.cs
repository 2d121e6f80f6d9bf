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
        private readonly int _requestTimeoutInSeconds = 10;
        private readonly HttpClient _client;

        public HttpClientWrapper()
        {
            _client = new HttpClient();
        }
       
        public async Task<HttpResponseMessage> Put(string requestedUri, HttpContent content, Dictionary<string, string> headers = null)
        {
            if (headers != null)
            {
                AddHeaders(headers);
            }

            using (CancellationTokenSource tokenSource = new CancellationTokenSource(System.TimeSpan.FromSeconds(_requestTimeoutInSeconds)))
            {
                return await _client.PutAsync(requestedUri, content, tokenSource.Token);
            }
        }

        private void AddHeaders(Dictionary<string, string> headers)
        {
            foreach (var header in headers)
            {
                if (_client.DefaultRequestHeaders.Contains(header.Key))
                {
                    _client.DefaultRequestHeaders.Remove(header.Key);
                }
                _client.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }
    }
}
