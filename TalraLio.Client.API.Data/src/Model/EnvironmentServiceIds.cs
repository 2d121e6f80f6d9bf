/*
 * Identifiers of environment services; each constant equals its own name, for example
 * SecurityBroker is "SecurityBroker".
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Data.Model
{
    [ExcludeFromCodeCoverage]
    public static class EnvironmentServiceIds
    {
        public const string ServiceRegistry = nameof(ServiceRegistry);
        public const string SecurityBroker = nameof(SecurityBroker);
        public const string IdentityProvider = nameof(IdentityProvider);
    }
}
