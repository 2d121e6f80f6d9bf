/*
 * Body that opens an upload with name, tag, owner, MD5 and total length; Name and MD5 start as
 * empty strings rather than null.
 */
namespace TalraLio.Rest.Client.Files.Models
{
    public class StartUploadRequest
    {
        public string Name { get; set; } = string.Empty;

        public FileTag Tag { get; set; }

        public OwnerReference Owner { get; set; }

        public string MD5 { get; set; } = string.Empty;

        public long ContentLength { get; set; }
    }
}
