/*
 * Upload metadata model whose only field is the file tag.
 */
namespace TalraLio.Rest.Client.Files.Models
{
    public class FileUploadMetadata
    {
        public FileTag Tag { get; set; }
    }
}
