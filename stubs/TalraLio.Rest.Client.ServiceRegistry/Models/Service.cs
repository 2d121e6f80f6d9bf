// Stand-in for TalraLio.Rest.Client.ServiceRegistry (the maker's service registry REST client, not served by any
// registry): a service (or client) manifest and the capabilities it demands.
using System.Collections.Generic;

namespace TalraLio.Rest.Client.ServiceRegistry.Models
{
    public class Service
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public List<Capability> Demands { get; set; } = new List<Capability>();
    }

    /// <summary>A specification (an API area such as "v1/tasks") of an owning service at a version.</summary>
    public class Capability
    {
        public Service Owner { get; set; }
        public string Specification { get; set; }
    }
}
