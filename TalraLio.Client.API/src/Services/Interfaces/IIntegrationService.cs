/*
 * Returns the integration configurations for a whole set of integration ids in one call.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IIntegrationService : IClientService
    {
        IEnumerable<IntegrationConfiguration> GetConfigs(IEnumerable<Guid> integrationIds);
    }
}
