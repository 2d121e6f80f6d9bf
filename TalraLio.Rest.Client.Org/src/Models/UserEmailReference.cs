/*
 * Pairs an optional email address with a flag recording whether it is synchronised.
 */
namespace TalraLio.Rest.Client.Org.Models
{
    public class UserEmailReference
    {
        public string? Address { get; set; } = null;
        public bool IsSynchronised { get; set; }
    }
}
