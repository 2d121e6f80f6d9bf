// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// the files API over HTTP: GET files/{id}/versions/{version}/content, POST files (multipart: metadata + content),
// PUT files/{id} (multipart). Failed calls raise FilesApiHttpException / ServerFilesApiHttpException.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TalraLio.Api.Files.Client.Exceptions;
using TalraLio.Api.Files.Client.Models;
using TalraLio.Rest.Client.Common;

namespace TalraLio.Api.Files.Client
{
    public class FilesClient : IFilesClient
    {
        private readonly HttpClient _httpClient;

        public FilesClient(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public Task<HttpResponseMessage> GetFileContent(IAccessTokenProvider accessTokenProvider, Guid fileId, short version, CancellationToken cancellationToken = default) =>
            GetContent(accessTokenProvider, fileId, version, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public Task<HttpResponseMessage> GetFileContentStreamed(IAccessTokenProvider accessTokenProvider, Guid fileId, short version, CancellationToken cancellationToken = default) =>
            GetContent(accessTokenProvider, fileId, version, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

        public Task<CreateFileInfoModel> CreateFile(IAccessTokenProvider accessTokenProvider, Stream content, FileMetadataModel metadata, CancellationToken cancellationToken = default) =>
            Send(accessTokenProvider, HttpMethod.Post, "api/v1/files", content, metadata, cancellationToken);

        public Task<CreateFileInfoModel> UpdateFile(IAccessTokenProvider accessTokenProvider, Guid fileId, Stream content, FileMetadataModel metadata, CancellationToken cancellationToken = default) =>
            Send(accessTokenProvider, HttpMethod.Put, $"api/v1/files/{fileId}", content, metadata, cancellationToken);

        private async Task<HttpResponseMessage> GetContent(IAccessTokenProvider accessTokenProvider, Guid fileId, short version, HttpCompletionOption option, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"api/v1/files/{fileId}/versions/{version}/content");
            await Authorise(request, accessTokenProvider, cancellationToken).ConfigureAwait(false);
            var response = await _httpClient.SendAsync(request, option, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw await FilesApiHttpException.FromResponseAsync(response).ConfigureAwait(false);
            }
            return response;
        }

        private async Task<CreateFileInfoModel> Send(IAccessTokenProvider accessTokenProvider, HttpMethod method, string uri, Stream content, FileMetadataModel metadata, CancellationToken cancellationToken)
        {
            if (content == null) throw new ArgumentNullException(nameof(content));
            if (metadata == null) throw new ArgumentNullException(nameof(metadata));

            var body = new MultipartFormDataContent
            {
                { new StringContent(JsonConvert.SerializeObject(metadata), Encoding.UTF8, "application/json"), "metadata" },
                { new StreamContent(content), "content", metadata.FileName ?? metadata.FileId.ToString() }
            };
            var request = new HttpRequestMessage(method, uri) { Content = body };
            await Authorise(request, accessTokenProvider, cancellationToken).ConfigureAwait(false);

            using (var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw await FilesApiHttpException.FromResponseAsync(response).ConfigureAwait(false);
                }
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<CreateFileInfoModel>(json);
            }
        }

        private static async Task Authorise(HttpRequestMessage request, IAccessTokenProvider accessTokenProvider, CancellationToken cancellationToken)
        {
            var token = accessTokenProvider == null ? null : await accessTokenProvider.GetAsync(cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
        }
    }
}
