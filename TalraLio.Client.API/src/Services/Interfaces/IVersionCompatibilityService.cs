/*
 * Checks asynchronously whether the client is compatible for a session, returning Passed, Failed
 * or Unable rather than a bool.
 */
using TalraLio.Client.API.Comms.Session;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    using Models;

    public interface IVersionCompatibilityService : IClientService
    {
        Task<CompatibilityCheckResult> IsClientCompatibleAsync(ISessionInfo sessionInfo, CancellationToken cancellationToken = default);
    }
}
