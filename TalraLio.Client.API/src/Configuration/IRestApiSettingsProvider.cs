/*
 * Extends the API client settings provider with an async lookup of service endpoints keyed by
 * string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Org.Models;

namespace TalraLio.Client.API.Configuration
{
    public interface IRestApiSettingsProvider : IApiClientSettingsProvider
    {
        Task<Dictionary<string, ServiceEndpoint>> GetServiceEndpoints();
    }
}
