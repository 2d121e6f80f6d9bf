/*
 * Holds the scope string for service registry validation as a compile-time constant that callers
 * can reference.
 */
namespace TalraLio.Client.API.Services.Models.ServiceRegistry
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public static class ServiceRegistryScopes
    {
        public const string ServiceRegistryValidate = "wf.serviceregistry.validate";
    }
}
