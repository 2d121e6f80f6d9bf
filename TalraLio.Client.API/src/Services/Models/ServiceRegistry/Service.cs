/*
 * Describes a registry service by name and version, with the capabilities it offers and the ones
 * it demands. All properties start as empty strings or empty sequences rather than null, so a
 * freshly built instance can be enumerated without checks.
 */
namespace TalraLio.Client.API.Services.Models.ServiceRegistry
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    [ExcludeFromCodeCoverage]
    public class Service
    {
        public string Name { get; set; } = string.Empty;

        public string Version { get; set; } = string.Empty;

        public IEnumerable<Capability> Capabilities { get; set; } = Enumerable.Empty<Capability>();

        public IEnumerable<Capability> Demands { get; set; } = Enumerable.Empty<Capability>();
    }
}
