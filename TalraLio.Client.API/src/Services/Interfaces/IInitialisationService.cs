/*
 * Preloads the local database; the cancellation token lets callers stop it.
 */
using System.Threading;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IInitialisationService : IClientService
    {
        void PreloadDatabase(CancellationToken cancellationToken);
    }
}
