using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Service providing access to audio settings configuration and operations.
    /// </summary>
    public class AudioSettingsService : Interfaces.IAudioSettingsService
    {
        private readonly IAudioSettingsServiceWorker _audioSettingsServiceWorker;
        private readonly ISessionInfo _sessionInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioSettingsService" /> class.
        /// </summary>
        /// <param name="audioSettingsServiceWorker">Worker for audio settings operations.</param>
        /// <param name="sessionInfo">Session information.</param>
        public AudioSettingsService(IAudioSettingsServiceWorker audioSettingsServiceWorker, ISessionInfo sessionInfo)
        {
            // Neither dependency is null-checked, so a null shows up only when a method is called.
            _audioSettingsServiceWorker = audioSettingsServiceWorker;
            _sessionInfo = sessionInfo;
        }

        /// <summary>
        /// Updates the codec configuration from the server.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token for the operation.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task UpdateCodecsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The stored session is passed on each call, so the worker sees its current state.
            await _audioSettingsServiceWorker.UpdateCodecsAsync(_sessionInfo, cancellationToken);
        }

        /// <summary>
        /// Gets the name of the selected codec based on configuration settings.
        /// </summary>
        /// <param name="terminalClient">Whether the client is a terminal client.</param>
        /// <returns>The name of the selected codec.</returns>
        public string GetCodecName(bool terminalClient = false)
        {
            return _audioSettingsServiceWorker.GetCodecName(terminalClient);
        }
    }
}
