/*
 * Keeps two default codec names, stored under one registry key of the current user, in step with
 * the audio settings served by a REST config service. UpdateCodecsAsync reads the stored names,
 * fetches fresh settings only for an active session, and writes them back only when the names
 * differ ignoring case. Stored values let the call succeed without fetching; it fails when neither
 * source yields settings or when fetched names are empty. The REST client is created lazily, and
 * UpdateCodecsAsync reports its failures as ApiException with an ErrorCode.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Config;

using Microsoft.Win32;

using System;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    internal class AudioSettingsServiceWorker : Interfaces.IAudioSettingsServiceWorker
    {
        public const string DefaultLocalCodecKey = "DefaultLocalCodec";
        public const string DefaultLocalCodecValue = "NO CODEC";

        public const string DefaultTerminalCodecKey = "DefaultTerminalCodec";
        public const string DefaultTerminalCodecValue = "NO CODEC";

        public const string BhRecorderRegistryKey = @"Software\TalraLio\BHRecorder";
        /// <summary>
        /// Lazy defers building the config client until settings are first fetched, so it is never
        /// built if no active session ever updates codecs.
        /// </summary>
        private readonly Lazy<Rest.Client.Tasks.IConfigServiceV1> _configServiceProvider;
        private const string ErrorMessage = "Could not update audio audioSettings.";

        private readonly ILogger _logger;
        private readonly IRegistryAccessor _registryAccessor;
        private Rest.Client.Tasks.IConfigServiceV1 ConfigService => _configServiceProvider.Value;

        public AudioSettingsServiceWorker(IRegistryAccessor registryAccessor, ILogger logger, IApiClientFactory<Rest.Client.Tasks.IConfigServiceV1> configServiceFactory)
        {
            _registryAccessor = registryAccessor ?? throw new ArgumentNullException(nameof(registryAccessor));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // The factory is checked here because the Lazy would otherwise hide a null factory
            // until the first fetch.
            if (configServiceFactory is null) throw new ArgumentNullException(nameof(configServiceFactory));
            // Create the relevant service client.
            _configServiceProvider = new Lazy<Rest.Client.Tasks.IConfigServiceV1>(() => configServiceFactory.Create());
        }

        public async Task UpdateCodecsAsync(ISessionInfo? sessionInfo, CancellationToken cancellationToken = default)
        {
            AudioSettingResponse? oldSettings;
            // A failed registry read is treated like having no stored settings, so a fresh fetch
            // can still succeed.
            try
            {
                oldSettings = GetRegistryValues();
            }
            catch (Exception)
            {
                oldSettings = null;
            }

            AudioSettingResponse? newSettings = null;
            // Any session state other than Active, or a null session, leaves newSettings null and
            // keeps the stored values.
            if (sessionInfo != null && sessionInfo.State == Comms.Session.States.State.Active)
            {
                newSettings = await GetAudioSettingsAsync(cancellationToken).ConfigureAwait(false);
            }

            if (newSettings is null)
            {
                // GetRegistryValues always builds an object, so oldSettings is null only when the
                // read threw; only then does a missing fetch fail the call.
                if (oldSettings is null)
                {
                    throw new ApiException(ErrorCode.GeneralError2, ErrorMessage);
                }
            }
            else
            {
                // Both names must be non-empty before anything is written, so a response with one
                // missing name never overwrites the registry.
                if (string.IsNullOrEmpty(newSettings.LocalWaveFormat?.Name) || string.IsNullOrEmpty(newSettings.TerminalWaveFormat?.Name))
                {
                    var exception = new ApiException(ErrorCode.LocalCodecNotFound, ErrorMessage);
                    _logger.Error(exception, ErrorMessage);
                    throw exception;
                }

                // Example: a stored "pcm" and a fetched "PCM" compare equal, so no write happens.
                if (oldSettings is null || !AreEqual(newSettings, oldSettings))
                {
                    // Write failures are logged with the original exception and reported to the
                    // caller as GeneralError3.
                    try
                    {
                        SetRegistryValues(newSettings);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, ErrorMessage);
                        throw new ApiException(ErrorCode.GeneralError3, ErrorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// The flag selects both the value name and the fourth argument passed to Read: true picks
        /// the terminal pair, false the local pair.
        /// </summary>
        public string GetCodecName(bool terminalClient) => _registryAccessor.Read(Registry.CurrentUser, AudioSettingsServiceWorker.BhRecorderRegistryKey, terminalClient ? AudioSettingsServiceWorker.DefaultTerminalCodecKey : AudioSettingsServiceWorker.DefaultLocalCodecKey, terminalClient ? AudioSettingsServiceWorker.DefaultTerminalCodecValue : AudioSettingsServiceWorker.DefaultLocalCodecValue);

        private async Task<AudioSettingResponse?> GetAudioSettingsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The using disposes the response once its content has been taken or an exception
                // leaves the method.
                using var response = await ConfigService.GetAudioSettings(cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    // A missing status code becomes 0 through GetValueOrDefault, which falls to
                    // the GeneralError2 branch of the mapping.
                    throw MapStatusToApiException(response.StatusCode.GetValueOrDefault());
                }

                // A success response without a body is reported as AudioConfigError.
                return response.Content ?? throw new ApiException(ErrorCode.AudioConfigError, ErrorMessage);
            }
            catch (EndpointNotFoundException ex)
            {
                _logger.Warn(ex, ErrorMessage);
                throw new ApiException(ErrorCode.NetworkError3, ErrorMessage, ex);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ErrorMessage);
                throw new ApiException(ErrorCode.GeneralError2, ErrorMessage, ex);
            }
        }

        /// <summary>
        /// Example: 503 gives NetworkError3, 401 and 403 give EntityAccessDenied, 404 gives
        /// AudioConfigError, and any other status gives GeneralError2.
        /// </summary>
        private static ApiException MapStatusToApiException(HttpStatusCode statusCode) => statusCode switch
        {
            HttpStatusCode.NotFound => new ApiException(ErrorCode.AudioConfigError, ErrorMessage),
            HttpStatusCode.ServiceUnavailable => new ApiException(ErrorCode.NetworkError3, ErrorMessage),
            HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden => new ApiException(ErrorCode.EntityAccessDenied, ErrorMessage),
            _ => new ApiException(ErrorCode.GeneralError2, ErrorMessage),
        };

        /// <summary>
        /// The null-forgiving operators rest on the caller's check that both wave format names are
        /// non-empty.
        /// </summary>
        private void SetRegistryValues(AudioSettingResponse audioSettings)
        {
            _registryAccessor.Write(Registry.CurrentUser, AudioSettingsServiceWorker.BhRecorderRegistryKey, AudioSettingsServiceWorker.DefaultLocalCodecKey, audioSettings.LocalWaveFormat!.Name);
            _registryAccessor.Write(Registry.CurrentUser, AudioSettingsServiceWorker.BhRecorderRegistryKey, AudioSettingsServiceWorker.DefaultTerminalCodecKey, audioSettings.TerminalWaveFormat!.Name);
        }
        
        /// <summary>
        /// Only names are kept in the registry, so Codec is filled with -1; AreEqual never compares
        /// it.
        /// </summary>
        private AudioSettingResponse GetRegistryValues()
        {
            return new AudioSettingResponse
            {
                LocalWaveFormat = new WaveFormat { Name = GetCodecName(false), Codec = -1 },
                TerminalWaveFormat = new WaveFormat { Name = GetCodecName(true), Codec = -1 }
            };
        }

        /// <summary>
        /// Names compare ordinally ignoring case, and two null names on the same side count as
        /// equal.
        /// </summary>
        private static bool AreEqual(AudioSettingResponse a, AudioSettingResponse b) 
        {
            if (a is null || b is null) return false;
            return string.Equals(a.LocalWaveFormat?.Name, b.LocalWaveFormat?.Name, StringComparison.OrdinalIgnoreCase) && 
                   string.Equals(a.TerminalWaveFormat?.Name, b.TerminalWaveFormat?.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
