/*
 * Body for creating a link: name, path and one owner, with no id.
 */
namespace TalraLio.Rest.Client.Files.Models
{
    public class LinkCreateRequest
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public OwnerReference Owner { get; set; }
    }

}
