/*
 * Describes one capability as a specification string tied to the service that owns it;
 * Specification starts as an empty string.
 */
namespace TalraLio.Client.API.Services.Models.ServiceRegistry
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class Capability
    {
        public Service Owner { get; set; }

        public string Specification { get; set; } = string.Empty;
    }
}
