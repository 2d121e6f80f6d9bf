/*
 * Update body for a link with the same fields as LinkCreateRequest and no id.
 */
namespace TalraLio.Rest.Client.Files.Models
{
    public class LinkUpdateRequest
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public OwnerReference Owner { get; set; }
    }

}
