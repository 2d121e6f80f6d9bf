/*
 * Client service that refreshes codecs asynchronously and gives the codec name, optionally for a
 * terminal client.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IAudioSettingsService : IClientService
    {
        Task UpdateCodecsAsync(CancellationToken cancellationToken = default);
        
        string GetCodecName(bool terminalClient = false);
    }
}
