/*
 * Holds a client identifier and a client secret as a pair of strings.
 */
namespace TalraLio.Rest.Client.Org.Models
{
    public class ServiceUserResponse
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
