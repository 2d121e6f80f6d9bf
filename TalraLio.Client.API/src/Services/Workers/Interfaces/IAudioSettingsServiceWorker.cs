/*
 * Refreshes codecs asynchronously for a session, and gives a codec name that depends on whether
 * the client is a terminal client.
 */
using TalraLio.Client.API.Comms.Session;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using Models;

    public interface IAudioSettingsServiceWorker
    {
        Task UpdateCodecsAsync(ISessionInfo sessionInfo, CancellationToken cancellationToken = default);

        string GetCodecName(bool terminalClient);
    }
}
