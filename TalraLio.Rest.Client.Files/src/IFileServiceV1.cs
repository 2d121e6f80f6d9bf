using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Files.Models;
using JetBrains.Annotations;
using Microsoft.AspNetCore.JsonPatch;
using Refit;

namespace TalraLio.Rest.Client.Files
{
    /// <summary>
    /// The files service: file metadata, file content (whole or in chunks), link files and ownership.
    /// </summary>
    [PublicAPI]
    public interface IFileServiceV1 : IApiContract
    {
        /// <summary>The service's file configuration (allowed types, sizes).</summary>
        [Get("/files/v1/configuration")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileConfiguration>> GetConfiguration(CancellationToken cancellationToken = default);

        /// <summary>Create the metadata of a file whose content comes later.</summary>
        [Post("/files/v1/files")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileMetadataResponse>> CreateMetadata([Body] FileMetadataCreateRequest body,
            CancellationToken cancellationToken = default);

        /// <summary>The metadata of the latest version of a file.</summary>
        [Get("/files/v1/files/{id}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileMetadataResponse>> GetMetadata(Guid id, CancellationToken cancellationToken = default);

        /// <summary>The metadata of one version of a file.</summary>
        [Get("/files/v1/files/{id}/versions/{fileVersion}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileMetadataResponse>> GetMetadata(Guid id, int fileVersion,
            CancellationToken cancellationToken = default);

        /// <summary>Change the metadata of one version of a file with a JSON patch.</summary>
        [Patch("/files/v1/files/{id}/versions/{fileVersion}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileMetadataResponse>> UpdateMetadata(Guid id, int fileVersion,
            [Body] JsonPatchDocument<FileMetadataUpdateRequest> patch, CancellationToken cancellationToken = default);

        /// <summary>Upload a new file: its metadata and its content in one multipart request.</summary>
        [Multipart]
        [Post("/files/v1/files/content")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileUploadResponse>> UploadFile([AliasAs("metadata")] FileCreateRequest metadata,
            [AliasAs("content")] StreamPart content, CancellationToken cancellationToken = default);

        /// <summary>Upload a new version of an existing file.</summary>
        [Multipart]
        [Post("/files/v1/files/{id}/content")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<FileUploadResponse>> UploadFileVersion(Guid id, [AliasAs("metadata")] FileCreateRequest metadata,
            [AliasAs("content")] StreamPart content, CancellationToken cancellationToken = default);

        /// <summary>The content of one version of a file.</summary>
        [Get("/files/v1/files/{id}/versions/{fileVersion}/content")]
        [Headers("Accept: application/octet-stream, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Stream>> DownloadFileVersion(Guid id, int fileVersion, CancellationToken cancellationToken = default);

        /// <summary>The content of the latest version of a file.</summary>
        [Get("/files/v1/files/{id}/content")]
        [Headers("Accept: application/octet-stream, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Stream>> DownloadFile(Guid id, CancellationToken cancellationToken = default);

        /// <summary>Delete a file and all its versions.</summary>
        [Delete("/files/v1/files/{id}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse> DeleteFile(Guid id, CancellationToken cancellationToken = default);

        /// <summary>Start a chunked upload of a new file.</summary>
        [Post("/files/v1/uploads")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<StartUploadResponse>> StartUpload([Body] StartUploadRequest request,
            CancellationToken cancellationToken = default);

        /// <summary>Start a chunked upload of a new version of an existing file.</summary>
        [Post("/files/v1/files/{fileId}/uploads")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<StartUploadResponse>> StartUpload(Guid fileId, [Body] StartUploadRequest request,
            CancellationToken cancellationToken = default);

        /// <summary>Send one chunk of a chunked upload; contentRange says where it goes ("bytes first-last/total").</summary>
        [Multipart]
        [Put("/files/v1/uploads/{uploadId}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<UploadChunkResponse>> UploadChunk(Guid uploadId, [AliasAs("content")] StreamPart content,
            [Header("Content-Range")] string contentRange, CancellationToken cancellationToken = default);

        /// <summary>How far a chunked upload has got (the answer's headers tell).</summary>
        [Head("/files/v1/uploads/{uploadId}")]
        [Headers("Authorization: Bearer")]
        Task<IApiResponse> GetUploadStatus(Guid uploadId, CancellationToken cancellationToken = default);

        /// <summary>Create a link file (a name and a path, no content).</summary>
        [Post("/files/v1/links")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Link>> CreateLink([Body] LinkCreateRequest body, CancellationToken cancellationToken = default);

        /// <summary>Get a link file.</summary>
        [Get("/files/v1/links/{id}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Link>> GetLink(Guid id, CancellationToken cancellationToken = default);

        /// <summary>Change a link file.</summary>
        [Put("/files/v1/links/{id}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Link>> UpdateLink(Guid id, [Body] LinkUpdateRequest body, CancellationToken cancellationToken = default);

        /// <summary>Delete a link file.</summary>
        [Delete("/files/v1/links/{id}")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse> DeleteLink(Guid id, CancellationToken cancellationToken = default);

        /// <summary>Give files and links an owner.</summary>
        [Post("/files/v1/owners")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Owner>> SetOwnership([Body] OwnerCreateRequest body, CancellationToken cancellationToken = default);

        /// <summary>Change the ownership of files and links with a JSON patch.</summary>
        [Patch("/files/v1/owners")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse> PatchOwnership([Body] JsonPatchDocument<OwnerPatchRequest> patch,
            CancellationToken cancellationToken = default);
    }
}
