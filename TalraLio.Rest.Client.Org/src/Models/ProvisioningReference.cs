/*
 * Holds an optional external identifier, which stays null until a value is assigned.
 */
namespace TalraLio.Rest.Client.Org.Models
{
    public class ProvisioningReference
    {
        public string? ExternalId { get; set; } = null;

    }
}
