/*
 * Builds a service registry manifest as a REST Service model.
 */
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.ServiceRegistry.Models;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IServiceRegistryManifestGenerator
    {
        Service GenerateServiceRegistryManifest();
    }
}
