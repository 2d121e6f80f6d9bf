/*
 * Declares async file operations keyed by a file Guid and a short version number. Content can be
 * fetched as a plain or streamed HTTP response, and a file can be created or updated from a stream
 * plus metadata. Every method takes an optional cancellation token that defaults to none.
 */
namespace TalraLio.Client.API.Services.Providers
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Api.Files.Client.Models;

    public interface IFileApiProvider
    {
        Task<HttpResponseMessage> GetFileContentAsync(Guid fileId, short version, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> GetFileContentStreamedAsync(Guid fileId, short version, CancellationToken cancellationToken = default);

        Task<CreateFileInfoModel> CreateFile(Stream fileStream, FileMetadataModel fileMetadata, CancellationToken cancellationToken = default);

        Task<CreateFileInfoModel> UpdateFile(Guid fileId, Stream fileStream, FileMetadataModel fileMetadata, CancellationToken cancellationToken = default);
    }
}
