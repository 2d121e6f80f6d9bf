/*
 * Names an owner only by an HTTP method and an access URL.
 */
namespace TalraLio.Rest.Client.Files.Models
{
    public class OwnerReference
    {
        public HttpMethod HttpMethod { get; set; }
        public string AccessUrl { get; set; }
    }

}
