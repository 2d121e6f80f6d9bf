/*
 * Provides file download, create and update operations against a files client reached through an
 * API gateway. The access token provider is passed on every call. The files client is built lazily
 * on first use. At that point the gateway base address is read from the session's user settings,
 * and a configuration error is thrown if it is empty. Construction therefore needs the session to
 * supply a user settings service but does not read the setting itself.
 */
namespace TalraLio.Client.API.Services.Providers
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Api.Files.Client;
    using TalraLio.Api.Files.Client.Infrastructure;
    using TalraLio.Api.Files.Client.Models;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Client.API.Services.Interfaces;

    internal class FileApiProvider : IFileApiProvider
    {
        /// <summary>
        /// Doubles as the user setting key for the gateway base address and as the name shown in
        /// the configuration error message.
        /// </summary>
        public const string GatewayBaseAddress = "ApiGatewayBaseAddress";
        
        /// <summary>
        /// Handed to the client factory as the request timeout, in minutes.
        /// </summary>
        private const int RequestTimeoutInMinutes = 10;

        /// <summary>
        /// Cached once read; CreateFileClient only reads the setting while this is null or empty.
        /// </summary>
        private string _gatewayBaseAddress;
        
        private readonly IUserSettingsService _userSettingsService;
        private readonly IAccessTokenProvider _accessTokenProvider;
        private readonly IFileApiClientsFactory _fileApiClientsFactory;
        /// <summary>
        /// The Lazy defers CreateFileClient until a file method first touches FileClient. With this
        /// constructor's default thread-safe mode, an exception thrown while building the client is
        /// cached and rethrown on every later access.
        /// </summary>
        private readonly Lazy<IFilesClient> _fileClient;
        private IFilesClient FileClient => _fileClient.Value;

        public FileApiProvider(
            ISession session,
            IAccessTokenProvider accessTokenProvider,
            IFileApiClientsFactory fileApiClientsFactory)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The user settings service comes from the session; a session that has none fails
            // construction with ArgumentException.
            _userSettingsService = session.GetService<IUserSettingsService>();

            if (_userSettingsService == null)
            {
                throw new ArgumentException("UserSettingsService not available");
            }

            _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException("accessTokenProvider"); ;
            _fileApiClientsFactory = fileApiClientsFactory ?? throw new ArgumentNullException("fileApiClientsFactory");
            _fileClient = new Lazy<IFilesClient>(CreateFileClient);
        }

        public async Task<HttpResponseMessage> GetFileContentAsync(Guid fileId, short version, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronisation context.
            return await FileClient
                .GetFileContent(_accessTokenProvider, fileId, version, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same inputs as GetFileContentAsync but routed to the client's streamed variant.
        /// </summary>
        public async Task<HttpResponseMessage> GetFileContentStreamedAsync(Guid fileId, short version, CancellationToken cancellationToken = default)
        {
            return await FileClient.GetFileContentStreamed(_accessTokenProvider, fileId, version, cancellationToken);
        }

        public async Task<CreateFileInfoModel> CreateFile(Stream fileStream, FileMetadataModel fileMetadata, CancellationToken cancellationToken = default)
        {
            return await FileClient.CreateFile(_accessTokenProvider, fileStream, fileMetadata, cancellationToken);
        }

        public async Task<CreateFileInfoModel> UpdateFile(Guid fileId, Stream fileStream, FileMetadataModel fileMetadata, CancellationToken cancellationToken = default)
        {
            return await FileClient.UpdateFile(_accessTokenProvider, fileId, fileStream, fileMetadata, cancellationToken);
        }

        private IFilesClient CreateFileClient()
        {
            // Called by the Lazy, so it runs once per provider. If it throws, the cached exception
            // means the setting is not re-read on later calls.
            if (string.IsNullOrEmpty(_gatewayBaseAddress))
            {
                _gatewayBaseAddress = GetGatewayBaseAddress();

                if (string.IsNullOrEmpty(_gatewayBaseAddress))
                {
                    throw new ConfigurationErrorsException($"Could not retrieve '{GatewayBaseAddress}' service attributes.");
                }
            }

            return _fileApiClientsFactory.CreateFilesClient(_gatewayBaseAddress, RequestTimeoutInMinutes);
        }

        private string GetGatewayBaseAddress()
        {
            return _userSettingsService.GetSetting<string>(GatewayBaseAddress);
        }
    }
}
