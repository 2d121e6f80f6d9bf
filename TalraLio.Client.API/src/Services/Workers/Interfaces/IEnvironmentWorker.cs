/*
 * Fetches environment service endpoints keyed by string, and asynchronously checks whether a
 * channel and semantic version are compatible.
 */
using TalraLio.Rest.Client.Org.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    public interface IEnvironmentWorker
    {
        Task<Dictionary<String, ServiceEndpoint>> GetEnvironmentServicesAsync();

        Task<bool> VerifyVersionCompatibilityAsync(string channel, string semVer, CancellationToken cancellationToken = default);
    }
}
