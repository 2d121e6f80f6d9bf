using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.ServiceRegistry;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="VersionCompatibilityServiceWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IVersionCompatibilityServiceWorker
    {
        Task<CompatibilityCheckResult> IsClientCompatibleAsync(CancellationToken cancellationToken = default);
    }
}
