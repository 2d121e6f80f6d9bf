// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// reads and writes file content through the files API, authorised with the caller's access token.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Files.Client.Models;
using TalraLio.Rest.Client.Common;

namespace TalraLio.Api.Files.Client
{
    public interface IFilesClient
    {
        Task<HttpResponseMessage> GetFileContent(IAccessTokenProvider accessTokenProvider, Guid fileId, short version, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> GetFileContentStreamed(IAccessTokenProvider accessTokenProvider, Guid fileId, short version, CancellationToken cancellationToken = default);

        Task<CreateFileInfoModel> CreateFile(IAccessTokenProvider accessTokenProvider, Stream content, FileMetadataModel metadata, CancellationToken cancellationToken = default);

        Task<CreateFileInfoModel> UpdateFile(IAccessTokenProvider accessTokenProvider, Guid fileId, Stream content, FileMetadataModel metadata, CancellationToken cancellationToken = default);
    }
}
