/*
 * Reads the list of allowed file types from the file service's configuration endpoint. The REST
 * client comes from a factory and is built only on the first request, and every later call reuses
 * it. The response is checked with VerifySuccess and then disposed. A missing body yields an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Files.Models;
using TalraLio.Client.API.Services.Providers.Interfaces;
using Refit;

namespace TalraLio.Client.API.Services.Providers
{
    public class AllowedFileTypeDataProvider : IAllowedFileTypeDataProvider
    {
        private readonly IApiClientFactory<IFileServiceV1> _fileServiceFactory;
        private readonly ILogger _logger;
        private readonly Lazy<IFileServiceV1> _fileService;

        public AllowedFileTypeDataProvider(IApiClientFactory<IFileServiceV1> fileServiceFactory, ILogger logger)
        {
            _fileServiceFactory = fileServiceFactory ?? throw new System.ArgumentNullException(nameof(fileServiceFactory));
            _logger = logger;
            // The default Lazy mode runs the factory once, even if the first calls arrive
            // together.
            _fileService = new Lazy<IFileServiceV1>(() => _fileServiceFactory.Create());
        }

        public async Task<IEnumerable<string>> GetAllowedFileTypesAsync(CancellationToken cancellationToken = default)
        {
            using (var response = await _fileService.Value.GetConfiguration(cancellationToken).ConfigureAwait(false))
            {
                // The message is built by a delegate and reads the status and reason from this
                // response.
                response.VerifySuccess(_logger, () => (ErrorCode.OsDatabaseReadFailure, $"Failed to retrieve file configuration. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                return response.Content?.AllowedFileTypes ?? [];
            }
        }
    }
}
