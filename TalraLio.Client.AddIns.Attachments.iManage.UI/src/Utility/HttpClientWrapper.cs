/*
 * Wraps one HttpClient for posting form-encoded fields and for plain GET requests.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading.Tasks;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    [ExcludeFromCodeCoverage]
    internal class HttpClientWrapper : IHttpClientWrapper
    {
        /// <summary>
        /// The same client instance serves every request made through this wrapper.
        /// </summary>
        private readonly HttpClient _client = new HttpClient();

        public async Task<string> PostAsync(string url, IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            HttpResponseMessage response = await _client.PostAsync(url, new FormUrlEncodedContent(nameValueCollection));

            // A non-success status throws HttpRequestException before the body is read.
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadAsStringAsync();
        }

        public async Task<HttpResponseMessage> GetAsync(string url)
        {
            // The status is not checked here, so the caller receives error responses as they are.
            return await _client.GetAsync(url);
        }
    }
}
